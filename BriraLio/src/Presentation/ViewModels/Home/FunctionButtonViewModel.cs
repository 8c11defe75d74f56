/*
 * View model for one grid of function buttons. It loads the buttons off the main thread, keeps
 * those under its parent, and adds the unread message count to the chats button. It reloads
 * whenever App or CardsListPage sends the refresh message. A tap on a button is passed to the
 * callback page by the button's kind, and a regular button by its type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BriraLio.Configurations;
using BriraLio.Domain.Mappers;
using BriraLio.Domain.Models;
using BriraLio.Domain.Services;
using BriraLio.Domain.UseCases;
using BriraLio.Presentation.Mappers;
using BriraLio.Presentation.ViewModels.Base;
using BriraLio.Presentation.Views;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BriraLio.Presentation.ViewModels.Home
{
    /// <summary>
    /// The function buttons under one parent (the top level when the parent is null); a tap sends
    /// the button to its callback by kind and type. The list is replaced, never changed in place,
    /// so ButtonsGrid rebuilds on the property change.
    /// </summary>
    public sealed class FunctionButtonViewModel : BaseViewModel<FunctionButtonViewModel.IFunctionButtonCallback>
    {
        /// <summary>
        /// Null selects the top-level buttons; a value selects that group's buttons.
        /// </summary>
        private readonly long? parentId;
        /// <summary>
        /// Starts empty, so bindings never see null before the first load ends.
        /// </summary>
        private List<FunctionButton> functionButtons = new List<FunctionButton>(0);

        public List<FunctionButton> FunctionButtons
        {
            get => functionButtons;
            // Assigning a new list is the only way the bound grid learns of a change.
            set => SetProperty(ref functionButtons, value);
        }

        public ICommand FunctionButtonTappedCommand { get; }

        /// <summary>
        /// Top-level grid: no parent id.
        /// </summary>
        public FunctionButtonViewModel(IFunctionButtonCallback callbackListener) : this(callbackListener, null)
        {
        }

        public FunctionButtonViewModel(IFunctionButtonCallback callbackListener, long? parentId) : base(callbackListener)
        {
            this.parentId = parentId;
            FunctionButtonTappedCommand = new Command<FunctionButton>(OnFunctionButtonTapped);

            // Either sender triggers a full reload, for example after the unread counters change.
            MessagingCenter.Subscribe<App>(this, App.MESSAGE_NOTIFICATION_BUTTON_REFRESH_MESSAGE, sender => LoadFunctionButtons());
            MessagingCenter.Subscribe<CardsListPage>(this, App.MESSAGE_NOTIFICATION_BUTTON_REFRESH_MESSAGE, sender => LoadFunctionButtons());
            // Loads once at construction, without waiting for a refresh message.
            LoadFunctionButtons();
        }

        /// <summary>
        /// Reads the buttons of this parent off the main thread; the chats button carries the sum
        /// of the unread counters that UpdateMessagesUseCase keeps per message type.
        /// </summary>
        public async void LoadFunctionButtons()
        {
            // The first delegate builds the list off the main thread. The second stores the
            // result, and the third reports any exception to App Center.
            await RunOnceOnNewThread(async () =>
            {
                var useCaseFactory = new UseCaseFactory();
                // Nullable equality means a null parentId matches only buttons whose ParentID is
                // null.
                var buttons = FunctionButtonMapper.Map(await useCaseFactory.InitializeFunctionButtonsUseCase().Use())
                    .Where(functionButton => functionButton.ParentID == parentId)
                    .Select(FunctionButtonImageMapper.Map)
                    .ToList();

                // Only the first regular chats button gets a count.
                var chatsButton = buttons.FirstOrDefault(functionButton => functionButton.Kind == FunctionButtonKinds.REGULAR && functionButton.Type == FunctionButtonTypes.CHATS);
                var loggedUser = await useCaseFactory.GetCurrentLoginUserUseCase().Use();
                if (chatsButton != null && loggedUser != null)
                {
                    var messageTypes = await useCaseFactory.LoadAllMessageTypesUseCase().Use();
                    // Sums the logged user's counters over all message types. For example,
                    // counters of 2 and 3 give 5 and the text "5". A total of 0 sets the text to
                    // null.
                    var unread = messageTypes.Sum(messageType => Preferences.Get(UpdateMessagesUseCase.UnreadCounterKey(messageType.Id, loggedUser.Id), 0));
                    chatsButton.NewMessagesCountText = unread > 0 ? Convert.ToString(unread) : null;
                }
                return buttons;
            },
            async buttons => FunctionButtons = buttons,
            async exception => Crashes.TrackError(exception));
        }

        private void OnFunctionButtonTapped(FunctionButton functionButton)
        {
            // Null taps are ignored.
            if (functionButton == null)
                return;

            switch (functionButton.Kind)
            {
                case FunctionButtonKinds.URL:
                    Callbacks.ShowInWebView(functionButton.Link, functionButton.Name, null);
                    break;
                case FunctionButtonKinds.APP:
                    // The button's Link is turned into an app id and a market URI by the platform
                    // service.
                    var baseUrlService = DependencyService.Get<IBaseUrlService>();
                    Callbacks.ShowApp(functionButton.Name, baseUrlService.FunctionButtonAppName(functionButton.Link), baseUrlService.FunctionButtonAppMarketUri(functionButton.Link));
                    break;
                // The button's Type is passed as the parent id of the sub-page's buttons.
                case FunctionButtonKinds.BUTTONS_GROUP:
                    Callbacks.ShowSubButtonPage(functionButton.Type, functionButton.Name);
                    break;
                default:
                    OnRegularButtonTapped(functionButton);
                    break;
            }
        }

        private void OnRegularButtonTapped(FunctionButton functionButton)
        {
            // Types without a case here do nothing.
            switch (functionButton.Type)
            {
                case FunctionButtonTypes.CHATS:
                    Callbacks.ShowChatsScreen();
                    break;
                case FunctionButtonTypes.HISTORY:
                    Callbacks.ShowHistoryScreen();
                    break;
                case FunctionButtonTypes.BUS_RIDE:
                    Callbacks.ShowBusRideScreen();
                    break;
                case FunctionButtonTypes.E_PODROZNIK_TIMETABLE:
                    Callbacks.ShowInWebView(BuildConfig.E_PODROZNIK_TIMETABLE_URI, functionButton.Name, null);
                    break;
                case FunctionButtonTypes.PARKING:
                    Callbacks.ShowInWebView(BuildConfig.PARKING_URI, functionButton.Name, null);
                    break;
                case FunctionButtonTypes.BIKES:
                    Callbacks.ShowInWebView(BuildConfig.NEXTBIKE_PAGE_URL, functionButton.Name, null);
                    break;
                case FunctionButtonTypes.LOCATION_OF_ZTM_VEHICLES:
                    Callbacks.ShowInWebView(DependencyService.Get<IBaseUrlService>().ZTM(), functionButton.Name, null);
                    break;
                case FunctionButtonTypes.WARSAW_ZTM_TIMETABLE:
                    Callbacks.ShowInWebView(BuildConfig.WARSAW_ZTM_TIMETABLE_PAGE_URL, functionButton.Name, null);
                    break;
                case FunctionButtonTypes.NEWS:
                    // Uses the button's own link, or the default news page when the link is null.
                    Callbacks.ShowInWebView(functionButton.Link ?? BuildConfig.NEWS_PAGE_URL, functionButton.Name, null);
                    break;
            }
        }

        /// <summary>
        /// Implemented by the page that shows these buttons; each method opens one kind of target.
        /// </summary>
        public interface IFunctionButtonCallback : IBaseCallback, IDialogable
        {
            void ShowChatsScreen();
            void ShowHistoryScreen();
            void ShowBusRideScreen();
            void ShowInWebView(string url, string title, string navigatedJS);
            void ShowApp(string buttonName, string appId, string appMarketUri);
            void ShowSubButtonPage(long? ParentID, string PageTitle);
        }
    }
}
