/*
 * Domain record for one card usage entry: card identifiers, description, device, reduction and
 * group names, and an optional time. The three Is flags are plain booleans set separately from the
 * string fields; nothing here ties them together.
 */
using System;

namespace BriraLio.Domain.Models
{
    public sealed class CardUsageHistory
    {
        public string MifareNumber { get; set; } = null;

        public string CardNumber { get; set; } = null;

        public string BarCode { get; set; } = null;

        public string Description { get; set; } = null;

        public string DeviceID { get; set; } = null;

        public string DeviceEmail { get; set; } = null;

        public string ReductionName { get; set; } = null;

        public string GroupName { get; set; } = null;

        public DateTime? Datetime { get; set; }

        public bool IsDeviceID { get; set; }

        public bool IsReductionName { get; set; }

        public bool IsGroupName { get; set; }
    }
}
