/*
 * Value kinds numbered from 1: text, number, logic, time span and date-time. Zero matches no
 * member.
 */
namespace BriraLio.Data.Database.Local.Enums
{
    public enum Types
    {
        TEXT = 1,
        NUMBER = 2,
        LOGIC = 3,
        TIME_SPAN = 4,
        DATE_TIME = 5
    }
}
