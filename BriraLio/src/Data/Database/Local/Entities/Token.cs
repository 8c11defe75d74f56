/*
 * EF Core entity for a token value with creation and update times, linked to a User through
 * UserId.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace BriraLio.Data.Database.Local.Entities
{
    public sealed class Token : IBaseEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Value { get; set; } = null;
        public DateTime? CreatedAt { get; set; }
        public DateTime? UpdatedAt { get; set; }

        public int? UserId { get; set; }

        /// <summary>
        /// JsonIgnore keeps Newtonsoft serialization from descending from a Token into its User,
        /// whose Token property leads back here.
        /// </summary>
        [JsonIgnore]
        public User User { get; set; } = null;
    }
}
