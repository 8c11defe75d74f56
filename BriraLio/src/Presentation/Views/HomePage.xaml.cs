using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriraLio.Configurations;
using BriraLio.Domain.Services;
using BriraLio.Presentation.Views.Home.Chats;
using System.Threading.Tasks;

namespace BriraLio.Presentation.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage, ViewModels.HomeViewModel.IHomeCallback, ViewModels.Base.IBaseCallback
    {
        private readonly ViewModels.HomeViewModel viewModel;

        public HomePage()
        {
            InitializeComponent();
            BindingContext = viewModel = new ViewModels.HomeViewModel(this);

            //Ouvindo as notificações PUSH
            MessagingCenter.Subscribe<HomePage>(this, App.MESSAGE_NOTIFICATION_PUSH_OPENED, async (HomePage sender) => {

                // Se a HomePage foi carregada (importante para não tentar fazer um push de página em uma página que não foi carregada)
                if (App.HomePageIsLoaded)
                {
                    string groupIdFromPUSH = DependencyService.Get<IPushNotificationsService>().GetPersonGroupID();
                    if (groupIdFromPUSH != "")
                    {
                        // The finally erases the stored group id even when navigation throws, so a
                        // failed open is not retried by a later message.
                        try
                        {
                            // Kept in a variable so that OpenChat runs on the same instance that
                            // was pushed.
                            var chatsMainPage = new ChatsMainPage();

                            //Navegando
                            await Navigation.PushAsync(chatsMainPage);

                            //Caso seja iOS (para garantir que a página tenha aparecido antes de executar o método abaixo
                            if (Device.RuntimePlatform == Device.iOS)
                            {
                                await Task.Delay(100);
                            }

                            //Abrindo a tela correta
                            if (groupIdFromPUSH == "0")
                            {
                                // A group id of "0" opens chat 2, and every other non-empty id
                                // opens chat 4.
                                chatsMainPage.OpenChat(BuildConfig.PUSH_SHOW_MESSAGE_TYPE_DEFAULT);
                            }
                            else
                            {
                                chatsMainPage.OpenChat(BuildConfig.PUSH_SHOW_MESSAGE_TYPE_ID);
                            }

                            //Caso seja iOS (para garantir que a página tenha aparecido antes de executar o método abaixo
                            if (Device.RuntimePlatform == Device.iOS)
                            {
                                await Task.Delay(100);
                            }

                            //Removendo a página inicial da pilha de navegação (somente depois de todas as chamadas de páginas/telas)
                            Navigation.RemovePage(this);
                        }
                        finally
                        {
                            //Liberando o PersonGroupId
                            DependencyService.Get<IPushNotificationsService>().ErasePersonGroupID();
                        }
                    }
                }
            }, this);
            // Set before the send below, because the handler does nothing while this flag is
            // false.
            App.HomePageIsLoaded = true;
            App.HomePageLoaded = this;
            // The message is sent right after subscribing, so a group id stored before this page
            // existed is handled as soon as the page is built.
            MessagingCenter.Send<HomePage>(this, App.MESSAGE_NOTIFICATION_PUSH_OPENED);
        }

        ~HomePage()
        {
            MessagingCenter.Unsubscribe<HomePage>(this, App.MESSAGE_NOTIFICATION_PUSH_OPENED);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
