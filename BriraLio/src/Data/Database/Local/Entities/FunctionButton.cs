/*
 * EF Core entity for a function button with a store-generated Id. Order, defaulting to 0, is the
 * value FunctionButtonDAO.GetAllAsync sorts by, and Kind also defaults to 0.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace BriraLio.Data.Database.Local.Entities
{
    public class FunctionButton : IBaseEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public long? Type { get; set; }

        public string Name { get; set; }

        public string Link { get; set; }

        public long? ParentID { get; set; }

        public int Kind { get; set; } = 0;

        public int Order { get; set; } = 0;
    }
}
