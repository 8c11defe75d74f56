/*
 * EF Core entity for a user with a store-generated Id, personal and address fields, a login
 * credential and an IsLogged flag. It also holds optional links to one Token, one Card and a list
 * of CardUsageHistory rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace BriraLio.Data.Database.Local.Entities
{
    public class User : IBaseEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string FirstName { get; set; } = null;
        public string LastName { get; set; } = null;
        public string Pesel { get; set; } = null;
        public DateTime? DateOfBirth { get; set; }
        public string PhoneNo { get; set; } = null;
        public string Street { get; set; } = null;
        public string ZipCode { get; set; } = null;
        public string City { get; set; } = null;
        public string LoginCredential { get; set; } = null;
        public Token Token { get; set; } = null;
        public Card Card { get; set; } = null;
        public bool? IsLogged { get; set; }
        /// <summary>
        /// Holds reduction Ids as plain integers rather than as Reduction navigations; it starts as
        /// null like the other reference fields.
        /// </summary>
        public List<int> UserReductionIds { get; set; } = null;
        public virtual List<CardUsageHistory> CardUsageHistories { get; set; } = null;

        public DateTime? LastUpdated { get; set; }
    }
}
