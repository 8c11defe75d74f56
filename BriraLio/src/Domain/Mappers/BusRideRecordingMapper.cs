/*
 * Converts bus ride line records from the API response into domain BusRideRecordingItem objects,
 * one item per line, with the list overload calling the single-item overload for each element.
 */
using System.Linq;
using System.Collections.Generic;
using BriraLio.Data.API.BriraLioAPI.Responses;

namespace BriraLio.Domain.Mappers
{
    public sealed class BusRideRecordingMapper
    {
        /// <summary>
        /// linesItem must not be null, since its properties are read directly; the four values are
        /// copied field for field.
        /// </summary>
        public static Models.BusRideRecordingItem Map(GetBusRideRecordingResponse.Line linesItem) => new Domain.Models.BusRideRecordingItem
                                                                                                    {
                                                                                                        ID = linesItem.LineId,
                                                                                                        Name = linesItem.LineName,
                                                                                                        Number = linesItem.LineNumber,
                                                                                                        LastRideDate = linesItem.LineLastRideTime
                                                                                                    };

        /// <summary>
        /// A null or empty list gives a new empty List, so callers can enumerate the result without
        /// a null check. Otherwise Select is deferred: mapping runs when the result is enumerated,
        /// runs again on each enumeration, and sees the list's contents at that time.
        /// </summary>
        public static IEnumerable<Models.BusRideRecordingItem> Map(List<GetBusRideRecordingResponse.Line> lines) => lines == null ||
                                                                                                                    lines.Count() < 1   ? new List<Domain.Models.BusRideRecordingItem>() :
                                                                                                                                            lines.Select(linesItem =>
                                                                                                                                            Map(linesItem));
    }
}
