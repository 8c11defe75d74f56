/*
 * Checks a TData value that comes from an input sender and returns true or false.
 */
namespace BriraLio.Presentation.Views.Base
{
    public interface IVerifier<TInputSender, TData>
    {
        bool Verify(TInputSender inputSender, TData value);
    }
}
