/*
 * A person group with its ID, name, description and a membership flag.
 */
namespace BriraLio.Domain.Models
{
    public sealed class PersonGroup
    {
        public int PersonGroupId { get; set; }

        public string PersonGroupName { get; set; }

        public string PersonGroupDescription { get; set; } = null;

        public bool IsMember { get; set; }
    }
}
