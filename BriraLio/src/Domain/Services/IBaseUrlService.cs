/*
 * Supplies addresses: app names and store links for function-button apps from app ids, plus two
 * service addresses.
 */
namespace BriraLio.Domain.Services
{
    public interface IBaseUrlService
    {
        string FunctionButtonAppName(string AppIds);
        string FunctionButtonAppMarketUri(string AppIds);
        string ZTM();
        string NextBike();
    }
}
