/*
 * Domain data for a message type: ID, name, description, its list of form fields, enabled and
 * writing flags, new-messages count text and an optional person group type ID.
 */
using System.Collections.Generic;

namespace BriraLio.Domain.Models
{
    public sealed class MessageType
    {
        public int Id { get; set; } = 0;

        public string Name { get; set; } = null;

        public string Description { get; set; } = null;

        public List<FormField> FormFields { get; set; } = null;

        public bool IsEnabled { get; set; } = false;

        public bool? IsWritingAvailableForUser { get; set; }

        public string NewMessagesCountText { get; set; } = null;

        public int? PersonGroupType_ID { get; set; }
    }
}
