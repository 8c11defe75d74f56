/*
 * Service with a single call that sets custom properties; it takes no input and returns nothing.
 */
namespace BriraLio.Domain.Services
{
    public interface IAppCenterService
    {
        void SetCustomProperties();
    }
}
