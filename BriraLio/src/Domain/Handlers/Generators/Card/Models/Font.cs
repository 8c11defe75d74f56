/*
 * Text style for one card text field. A null Size makes the renderer derive the size from the
 * field's box or use a default.
 */
using System.Collections.Generic;

namespace BriraLio.Domain.Handlers.Generators.Card.Models
{
    public class Font
    {
        public int? Size { get; set; }
        public List<FontAttribute> Attributes { get; set; }
        public string Color { get; set; }
        public bool IsVerticalText { get; set; }
    }
}
