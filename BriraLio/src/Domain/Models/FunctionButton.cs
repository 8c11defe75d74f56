/*
 * Domain data for a function button: name, optional type and parent ID, link, enabled flag, kind,
 * order, image and new-messages count text.
 */
namespace BriraLio.Domain.Models
{
    public sealed class FunctionButton
    {
        public string Name { get; set; } = null;

        public long? Type { get; set; }

        public string Link { get; set; } = null;

        public long? ParentID { get; set; }

        public bool IsEnabled { get; set; }

        public int Kind { get; set; } = 0;

        public int Order { get; set; } = 0;

        public string NewMessagesCountText { get; set; } = null;

        public string Image { get; set; } = null;
    }
}
