/*
 * Same shape as LogonField but a separate entity type: a store-generated Id and an optional Names
 * value.
 */
using BriraLio.Data.Database.Local.Enums;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace BriraLio.Data.Database.Local.Entities
{
    public class LogonFieldNFC : IBaseEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public Names? Name { get; set; }
    }
}
