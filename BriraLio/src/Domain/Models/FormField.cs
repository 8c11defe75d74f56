/*
 * Pairs an optional Types value with a field name.
 */
using BriraLio.Data.Database.Local.Enums;

namespace BriraLio.Domain.Models
{
    public sealed class FormField
    {
        public Types? Type { get; set; }

        public string Name { get; set; }
    }
}
