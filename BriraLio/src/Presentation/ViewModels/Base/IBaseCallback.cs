namespace BriraLio.Presentation.ViewModels.Base
{
    /// <summary>
    /// The interface every view model callback extends; the page registered as the callback
    /// listener implements it.
    /// </summary>
    public interface IBaseCallback
    {
    }
}
