// Stand-in for the Sharpnado.Shades package (not served here): its start-up call.
namespace Sharpnado.Shades
{
    /// <summary>
    /// Start-up of the shadows; keeps the logging switches, which nothing here reads.
    /// </summary>
    public static class Initializer
    {
        internal static bool LoggerEnabled { get; private set; }

        internal static bool DebugLogEnabled { get; private set; }

        public static void Initialize(bool loggerEnable, bool debugLogEnable = false)
        {
            LoggerEnabled = loggerEnable;
            DebugLogEnabled = debugLogEnable;
        }
    }
}
