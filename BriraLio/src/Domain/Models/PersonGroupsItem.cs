/*
 * A person group list item; besides IsMember it keeps a separate IsMemberLoadedValue flag, and
 * both start false.
 */
namespace BriraLio.Domain.Models
{
    public sealed class PersonGroupsItem
    {
        public int PersonGroupId { get; set; } = 0;

        public string PersonGroupName { get; set; } = null;

        public string PersonGroupDescription { get; set; }

        public bool IsMember { get; set; } = false;

        public bool IsMemberLoadedValue { get; set; } = false;
    }
}
