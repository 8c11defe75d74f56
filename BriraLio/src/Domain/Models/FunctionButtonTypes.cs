/*
 * Long codes that identify each function-button feature. The values are listed out of numeric
 * order and 6 is absent, so compare against the constant names rather than relying on position.
 */
namespace BriraLio.Domain.Models
{
    public static class FunctionButtonTypes
    {
        public const long CHATS = 1;
        public const long HISTORY = 2;
        public const long E_PODROZNIK_TIMETABLE = 5;
        public const long BIKES = 3;
        public const long PARKING = 4;
        public const long LOCATION_OF_ZTM_VEHICLES = 7;
        public const long NEWS = 8;
        public const long WARSAW_ZTM_TIMETABLE = 9;
        public const long BUS_RIDE = 10;
    }
}
