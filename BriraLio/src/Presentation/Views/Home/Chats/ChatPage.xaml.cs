/*
 * Code-behind for a chat screen that builds a ChatViewModel for the given MessageType and
 * registers itself as the view model's callback so the view model can scroll the message list.
 * Button and list taps are forwarded to that view model, and leaving the page resets its unread
 * counter.
 */
using System;
using BriraLio.Domain.Models;
using BriraLio.Presentation.ViewModels.Home.Chats;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriraLio.Presentation.Views.Home.Chats
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatPage : ContentPage, ChatViewModel.IChatPageCallback
    {
        private readonly ChatViewModel viewModel;

        private bool IsPersonGroupType;

        [Obsolete("Only for designer", true)]
        public ChatPage()
        {
            InitializeComponent();
        }

        public ChatPage(MessageType messageType)
        {
            userTapped = false;
            Title = messageType.Name;
            InitializeComponent();
            // The view model is created only after InitializeComponent so the XAML controls exist
            // when the binding context is set, and every handler below relies on this field being
            // set here.
            BindingContext = viewModel = new ChatViewModel(messageType, this);
            IsPersonGroupType = viewModel.IsPersonGroupType;
        }

        public void ScrollListToBottom(Message lastElement)
        {
            // Jumps straight to the given message without animation, aligning it with the end of
            // the visible list.
            MessagesList.ScrollTo(lastElement, ScrollToPosition.End, false);
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            viewModel.SendMessage();
        }

        private void Attachment_Button_Clicked(object sender, EventArgs e)
        {
            viewModel.OnAttachmentButtonClick();
        }

        private void Take_Photo_Button_Clicked(object sender, EventArgs e)
        {
            viewModel.OnTakePhotoButtonClick();
        }

        private bool userTapped = false;

        private async void ShowGroupsButton_Clicked(object sender, EventArgs e)
        {
            // Ignores further taps while a push is still being awaited, so a fast double tap opens
            // only one PersonGroupsPage.
            if (userTapped)
            {
                return;
            }

            userTapped = true;
            try
            {
                await Shell.Current.Navigation.PushAsync(new PersonGroupsPage(viewModel.personGroupTypeId));
            }
            finally
            {
                // Cleared in finally so the button works again even if navigation throws.
                userTapped = false;
            }
        }

        private void MessagesList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Taps on anything other than a Message are ignored.
            if (e != null && e.Item is Message)
            {
                viewModel?.OnMessageItemClicked(e.Item as Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // This also runs when another page is pushed over this one, such as PersonGroupsPage,
            // not only when the chat is closed.
            viewModel.ResetUnreadMessagesCounter();
        }
    }
}
