/*
 * Domain data for a reduction: name, description, order number, value, validity range and
 * visibility. It is marked obsolete with the error flag false, so code using it still builds.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace BriraLio.Domain.Models
{
    [Obsolete("Not used for now!", false)]
    public sealed class Reduction
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public int OrderNumber { get; set; }

        public long Value { get; set; }

        public DateTime ValidFrom { get; set; }

        public DateTime ValidTo { get; set; }

        public bool Visible { get; set; }
    }
}
