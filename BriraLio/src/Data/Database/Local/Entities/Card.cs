/*
 * Entity mapped to the Cards table; its optional UserId links it to one user, and the migration's
 * unique index on UserId allows each user at most one card.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace BriraLio.Data.Database.Local.Entities
{
    /// <summary>
    /// The card of one user, as the server's card data gives it.
    /// </summary>
    public class Card : IBaseEntity
    {
        /// <summary>
        /// The database assigns this key on insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string MifareNumber { get; set; } = null;
        public string BarCode { get; set; } = null;
        public string QRCode { get; set; } = null;
        public string CardNumber { get; set; } = null;
        public string KindFromReduction { get; set; } = null;
        public DateTime? DeliveryDate { get; set; }
        public DateTime? ValidToDate { get; set; }

        /// <summary>
        /// Nullable so that deleting the user keeps the card with a null UserId.
        /// </summary>
        public int? UserId { get; set; }
        /// <summary>
        /// Newtonsoft skips this navigation when reading or writing JSON.
        /// </summary>
        [JsonIgnore]
        public User User { get; set; } = null;
    }
}
