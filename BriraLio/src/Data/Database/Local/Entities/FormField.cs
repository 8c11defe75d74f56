/*
 * Entity mapped to the FormFields table; it links optionally to a message type, and its Types
 * value is stored as a nullable int column.
 */
using BriraLio.Data.Database.Local.Enums;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace BriraLio.Data.Database.Local.Entities
{
    /// <summary>
    /// One field of a message type's form.
    /// </summary>
    public class FormField : IBaseEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string Name { get; set; } = null;
        public Types? Type { get; set; }

        /// <summary>
        /// Set to null when the message type is deleted, so the field remains.
        /// </summary>
        public int? MessageTypeId { get; set; }
        public MessageType MessageType { get; set; } = null;
    }
}
