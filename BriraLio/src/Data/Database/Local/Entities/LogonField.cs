/*
 * EF Core entity holding one optional Names enum value per row, with a store-generated Id.
 */
using BriraLio.Data.Database.Local.Enums;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace BriraLio.Data.Database.Local.Entities
{
    public class LogonField : IBaseEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public Names? Name { get; set; }
    }
}
