/*
 * Integer codes 1 to 4 for how a function button acts: regular, URL, app or button group.
 */
namespace BriraLio.Domain.Models
{
    public static class FunctionButtonKinds
    {
        public const int REGULAR = 1;
        public const int URL = 2;
        public const int APP = 3;
        public const int BUTTONS_GROUP = 4;
    }
}
