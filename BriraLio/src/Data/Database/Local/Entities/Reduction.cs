/*
 * EF Core entity for a reduction whose Id is supplied by the caller rather than the store. Every
 * other field is nullable and defaults to null, including the ValidFrom and ValidTo bounds and the
 * OrderNo position.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace BriraLio.Data.Database.Local.Entities
{
    public class Reduction : IBaseEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string Name { get; set; } = null;
        public string Description {  get; set; } = null;
        public int? OrderNo { get; set; } = null;
        public long? Value { get; set; } = null;
        public DateTime? ValidFrom { get; set; } = null;
        public DateTime? ValidTo { get; set; } = null;
        public bool? ReductionsValidityVisible { get; set; } = null;
    }
}
