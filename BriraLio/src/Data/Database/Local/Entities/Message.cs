/*
 * EF Core entity for a message tied to a user through UserId, which defaults to 0.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace BriraLio.Data.Database.Local.Entities
{
    public class Message : IBaseEntity
    {
        /// <summary>
        /// The Id is not generated, so callers must supply it; MessageDAO matches updates on it and
        /// treats lower Ids as older.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public DateTime? DateSent { get; set; }
        public string Content { get; set; }
        public bool IsPicture { get; set; } = false;
        public DateTime? DateRead { get; set; }
        public int MessageType { get; set; }
        public bool SentByGov { get; set; }
        public int UserId { get; set; } = 0;
    }
}
