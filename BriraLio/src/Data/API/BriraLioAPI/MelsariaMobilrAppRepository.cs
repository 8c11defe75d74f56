namespace BriraLio.Data.API.BriraLioAPI
{
    /// <summary>
    /// The only concrete API class; it serves as its own repository resource.
    /// </summary>
    public sealed class MelsariaMobilrAppRepository : BriraLioAPI
    {
        public MelsariaMobilrAppRepository(string briraLioServerAddress) : base(briraLioServerAddress)
        { }

        public override BriraLioAPI GetResource() => this;
    }
}
