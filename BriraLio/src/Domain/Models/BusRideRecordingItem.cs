/*
 * Domain record for one bus line in ride recording: ID, name, number and an optional last ride
 * time.
 */
using System;

namespace BriraLio.Domain.Models
{
    public sealed class BusRideRecordingItem
    {
        public int ID { get; set; } = 0;

        public string Name { get; set; } = null;

        public string Number { get; set; } = null;

        public DateTime? LastRideDate { get; set; }
    }
}
