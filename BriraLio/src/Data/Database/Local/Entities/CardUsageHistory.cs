/*
 * Entity mapped to the CardUsageHistories table; each row belongs to one user, and the migration
 * deletes all of a user's rows together with that user.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace BriraLio.Data.Database.Local.Entities
{
    /// <summary>
    /// One use of a user's card, as the server's history rows give it.
    /// </summary>
    public class CardUsageHistory : IBaseEntity
    {
        /// <summary>
        /// The database assigns this key on insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public DateTime? Datetime { get; set; } = null;
        public string MifareNumber { get; set; } = null;
        public string CardNumber { get; set; } = null;
        public string BarCode { get; set; } = null;
        public string DeviceID { get; set; } = null;
        public string DeviceEmail { get; set; } = null;
        public string ReductionName { get; set; } = null;
        public string GroupName { get; set; } = null;

        /// <summary>
        /// Not nullable, so every history row must point at an existing user; many rows may share
        /// one user.
        /// </summary>
        public int UserId { get; set; }
    }
}
