/*
 * Declares only a constructor that hands its callback to BaseViewModel; the callback interface
 * adds nothing to IBaseCallback.
 */
using BriraLio.Domain.UseCases;
using BriraLio.Presentation.ViewModels.Base;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;

namespace BriraLio.Presentation.ViewModels.Home
{
    public partial class CardAndCodesViewModel : BaseViewModel<CardAndCodesViewModel.ICardAndCodesCallback>
    {
        public CardAndCodesViewModel(ICardAndCodesCallback callbackListener) : base(callbackListener)
        {
        }

        public interface ICardAndCodesCallback : IBaseCallback
        {
        }
    }
}
