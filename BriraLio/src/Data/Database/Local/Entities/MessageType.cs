/*
 * EF Core entity describing a message type, with a store-generated Id and an optional OnlyForGov
 * flag left null by default. Its FormFields collection stays null unless it is set or loaded.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace BriraLio.Data.Database.Local.Entities
{
    public class MessageType : IBaseEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public bool? OnlyForGov { get; set; } = null;

        public int? PersonGroupType_ID { get; set; }
        public virtual List<FormField> FormFields { get; set; } = null;
    }
}
