// Stands in for the city card server: the program start for
// `dotnet run --project stubs/Server --urls http://127.0.0.1:5080`.
namespace BriraLio.Server
{
    internal static class Program
    {
        /// <summary>
        /// Runs until stopped (Ctrl+C); arguments as for CardServer.Build (--urls, --seed).
        /// </summary>
        private static void Main(string[] args)
        {
            Microsoft.AspNetCore.Builder.WebApplication app = CardServer.Build(args);
            app.Run();
        }
    }
}
