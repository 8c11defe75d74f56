/*
 * Drives the home and chat screens after a form login. Tapping every function button must reach
 * the matching callback, and a group button's page must list only its children. The tab control
 * must raise its changing event, honour a cancel and then switch content. Opening a chat must push
 * a chat page that holds only that type's messages. The view models load their data
 * asynchronously, so the tests poll with WaitFor instead of awaiting them, and sharing the "App"
 * collection keeps xUnit from running these tests in parallel with the other tests that log in.
 */
using BriraLio.Domain.Models;
using BriraLio.Presentation.ViewModels.Home;
using BriraLio.Presentation.ViewModels.Home.Chats;
using BriraLio.Presentation.Views.Home.Chats;
using BriraLio.Presentation.Views.Home.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace BriraLio.Tests
{
    [Collection("App")]
    public class ScreenTests
    {
        /// <summary>
        /// Records each navigation request as a short text, so one list comparison checks both
        /// which callbacks were hit and in what order; the alerts do nothing and the confirm
        /// answers false.
        /// </summary>
        private sealed class FunctionButtonCallback : FunctionButtonViewModel.IFunctionButtonCallback
        {
            public readonly List<string> Calls = new List<string>();

            public void ShowChatsScreen() => Calls.Add("chats");
            public void ShowHistoryScreen() => Calls.Add("history");
            public void ShowBusRideScreen() => Calls.Add("bus ride");
            public void ShowInWebView(string url, string title, string navigatedJS) => Calls.Add("web " + url);
            public void ShowApp(string buttonName, string appId, string appMarketUri) => Calls.Add("app " + appId + " " + appMarketUri);
            public void ShowSubButtonPage(long? ParentID, string PageTitle) => Calls.Add("group " + ParentID);
            public Task DisplayAlert(string title, string message, string cancel) => Task.CompletedTask;
            public Task<bool> DisplayAlert(string title, string message, string accept, string cancel) => Task.FromResult(false);
        }

        /// <summary>
        /// Polls read every 100 ms up to 100 times, about 10 s, and returns its last value, which
        /// is still null if nothing arrived; callers map "not ready yet" to null, as the Count &gt;
        /// 0 checks do.
        /// </summary>
        private static async Task<T> WaitFor<T>(Func<T> read) where T : class
        {
            for (var i = 0; i < 100 && read() == null; i++)
                await Task.Delay(100);
            return read();
        }

        [Fact]
        public async Task FunctionButtonsGoToTheirCallbacksByKindAndType()
        {
            // The login helper clears and refills the database, so each test starts from the same
            // stored user and buttons.
            await UseCaseTests.LoginAnnaByForm();
            var callback = new FunctionButtonCallback();
            var viewModel = new FunctionButtonViewModel(callback);
            var buttons = await WaitFor(() => viewModel.FunctionButtons.Count > 0 ? viewModel.FunctionButtons : null);

            // Tapping every button in the order the view model lists them should yield one entry
            // per button, as in the expected list below: the group entry carries its id, 1020.
            foreach (var button in buttons)
                viewModel.FunctionButtonTappedCommand.Execute(button);

            Assert.Equal(new[]
            {
                "chats", "history", "bus ride", "web https://city.example/category/aktualnosci/", "web https://municipality.example/",
                "app pl.cityservices.parking https://play.google.com/store/apps/details?id=pl.cityservices.parking", "group 1020",
            }, callback.Calls);
            Assert.Equal("4", buttons.Single(button => button.Type == FunctionButtonTypes.CHATS).NewMessagesCountText);
        }

        [Fact]
        public async Task GroupButtonPageShowsOnlyTheGroupsChildren()
        {
            await UseCaseTests.LoginAnnaByForm();
            // The second argument is a parent id; given 1020, the group from the test above, only
            // three child buttons are expected, with Type 5, 9 and 1011 in that order.
            var viewModel = new FunctionButtonViewModel(new FunctionButtonCallback(), 1020);
            var buttons = await WaitFor(() => viewModel.FunctionButtons.Count > 0 ? viewModel.FunctionButtons : null);

            Assert.Equal(new long?[] { 5, 9, 1011 }, buttons.Select(button => button.Type));
        }

        [Fact]
        public void SelectingATabShowsItsContentAndRaisesTheEvents()
        {
            var first = new Label { Text = "Moja karta" };
            var second = new Label { Text = "Kody i ulgi" };
            var tabs = new TabViewControl { TabItems = new[] { new TabItem { HeaderText = "1", Content = first }, new TabItem { HeaderText = "2", Content = second } } };
            var events = new List<string>();
            var cancel = true;
            // The changing handler sets Canceled from cancel, so the first tap is refused and the
            // second, made after cancel is set to false, goes through.
            tabs.PositionChanging += (sender, e) => { events.Add($"changing {e.OldPosition}>{e.NewPosition}"); e.Canceled = cancel; };
            tabs.PositionChanged += (sender, e) => events.Add($"changed {e.OldPosition}>{e.NewPosition}");
            // The control's Content is a stack whose first child is the header grid and whose
            // second is a ContentView holding the selected body; both helpers reach into that
            // layout and depend on it.
            View Body() => ((ContentView)((StackLayout)tabs.Content).Children[1]).Content;
            void TapHeader(int position) => ((TapGestureRecognizer)((Grid)((StackLayout)tabs.Content).Children[0]).Children[position].GestureRecognizers[0]).Command.Execute(null);

            Assert.Same(first, Body());
            TapHeader(1);
            Assert.Same(first, Body());
            cancel = false;
            TapHeader(1);

            Assert.Same(second, Body());
            // A canceled change still raises PositionChanging but not PositionChanged, so the log
            // holds two changing entries and one changed entry.
            Assert.Equal(new[] { "changing 0>1", "changing 0>1", "changed 0>1" }, events);
        }

        [Fact]
        public async Task OpenChatOpensThatTypesChatWithItsMessages()
        {
            await UseCaseTests.LoginAnnaByForm();
            var chats = new ChatsMainPage();
            // The NavigationPage gives OpenChat a stack to push onto; the pushed chat page is then
            // found as the current page.
            var navigation = new NavigationPage(chats);

            // 4 is a message type; the pushed page is expected to carry that type's title and only
            // messages of type 4.
            chats.OpenChat(4);
            var chat = await WaitFor(() => navigation.CurrentPage as ChatPage);
            var viewModel = (ChatViewModel)chat.BindingContext;
            await WaitFor(() => viewModel.Messages.Count > 0 ? viewModel.Messages : null);

            Assert.Equal("Kontakt z urzędem", chat.Title);
            Assert.NotEmpty(viewModel.Messages);
            Assert.All(viewModel.Messages, message => Assert.Equal(4, message.MessageType));
        }
    }
}
