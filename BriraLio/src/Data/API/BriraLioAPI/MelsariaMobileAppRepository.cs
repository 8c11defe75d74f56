/*
 * A concrete BriraLioAPI built from a server address, whose GetResource returns the instance
 * itself.
 */
namespace BriraLio.Data.API.BriraLioAPI
{
    public sealed class MelsariaMobileAppRepository : BriraLioAPI
    {
        public MelsariaMobileAppRepository(string briraLioServerAddress) : base(briraLioServerAddress)
        { }

        public override BriraLioAPI GetResource() => this;
    }
}
