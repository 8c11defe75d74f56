/*
 * Checks by URI whether an app is installed, and launches it, with a store address also passed in.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BriraLio.Domain.Services
{
    public interface IOpenAppService
    {
        bool InstalledAsync(string stringUri);
        Task<bool> Launch(string stringUri, string appMarketUri);
    }
}
