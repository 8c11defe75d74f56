/*
 * Lets a view model show alerts that are awaited asynchronously, either with a single cancel
 * button or with accept and cancel buttons.
 */
using System.Threading.Tasks;

namespace BriraLio.Presentation.ViewModels.Base
{
    public interface IDialogable
    {
        Task DisplayAlert(string title, string message, string cancel);

        /// <returns>Nacisnięto przycisk accept</returns>
        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);
    }
}
