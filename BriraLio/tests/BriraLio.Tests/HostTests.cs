using BriraLio.Domain.UseCases;
using BriraLio.Host;
using BriraLio.Presentation.ViewModels.Home;
using BriraLio.Presentation.Views;
using BriraLio.Server;
using Newtonsoft.Json.Linq;
using Plugin.NFC;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;
using ZXing;

namespace BriraLio.Tests
{
    /// <summary>
    /// The jobs as a user does them: the app started by the Host against the server stand-in,
    /// driven by the Host's commands.
    /// </summary>
    [Collection("App")]
    public class HostTests
    {
        /// <summary>
        /// A single session is shared by every test, so screens and stored data carry over from one
        /// test to the next.
        /// </summary>
        private static HostSession Session => AppEnvironment.Instance.Session;

        /// <summary>
        /// Runs the commands in order and returns the screen after the last one; with no commands
        /// it returns an empty string.
        /// </summary>
        private static string Run(params string[] commands) => commands.Aggregate("", (screen, command) => Session.Execute(command));

        /// <summary>
        /// Taps the first numbered element whose line holds the text.
        /// </summary>
        private static string Tap(string text)
        {
            // Each rendered line that starts with a number is an element. The match is a substring
            // test, so the first such line containing the text wins; a longer text such as
            // "[button] Wyloguj" narrows the match.
            var element = Session.Render().Split('\n').Select(line => Regex.Match(line, @"^\s*(\d+)\s+(.*)$")).FirstOrDefault(match => match.Success && match.Groups[2].Value.Contains(text));
            Assert.True(element != null, "no element shows " + text + " on\n" + Session.Render());
            return Session.Execute("tap " + element.Groups[1].Value);
        }

        private static async Task<string> HomeOfAnna()
        {
            await UseCaseTests.LoginAnnaByForm();
            // Restarting at the splash page returns the screen it leads to now that a user is
            // stored.
            return AppEnvironment.Instance.Restart();
        }

        private static async Task<string> WelcomePage()
        {
            var environment = AppEnvironment.Instance;
            // Clearing the database removes any user that an earlier test stored.
            await new UseCaseFactory().ClearDatabaseUseCase(true).Use();
            return environment.Restart();
        }

        /// <summary>
        /// The text of the bar or QR code the open popup shows, read from its image.
        /// </summary>
        private static async Task<string> ShownCode(Func<object, ImageSource> image)
        {
            // The popup stack is read on the UI thread. The selector casts the topmost popup's
            // binding context to its view model and picks the image source.
            var source = (StreamImageSource)image(Session.UiThread.Invoke(() => PopupNavigation.Instance.PopupStack.Last().BindingContext));
            using var stream = await source.Stream(CancellationToken.None);
            using var decoded = SKBitmap.Decode(stream);
            // Copying to Bgra8888 makes the byte layout match the BGRA32 format given to the
            // luminance source, whatever format the image decoded to.
            using var bitmap = decoded.Copy(SKColorType.Bgra8888);
            var pixels = new RGBLuminanceSource(bitmap.Bytes, bitmap.Width, bitmap.Height, RGBLuminanceSource.BitmapFormat.BGRA32);
            // Returns null when no code can be read from the image.
            return new BarcodeReaderGeneric { Options = { TryHarder = true } }.Decode(pixels)?.Text;
        }

        [Fact]
        public async Task RegistrationByTheFormReachesTheHomePage()
        {
            await WelcomePage();

            foreach (var command in new[] { "tap 1", "tap 2", "type 1 Anna", "type 2 Kowalska", "type 3 85041212344", "type 14 1985-04-12" })
                Session.Execute(command);
            var refused = await AppEnvironment.Instance.BehindAGatewayFailing("GetUserInfo", () => Task.FromResult(Session.Execute("tap 15")));
            Assert.Contains("Wystąpił błąd na serwerze.", refused);
            Tap("Zamknij");
            var screen = Session.Execute("tap 15");

            Assert.Contains("== HomePage", screen);
            Assert.Contains("Wiadomości", screen);
        }

        [Fact]
        public async Task RegistrationByNfcFillsTheMifareNumberAndReachesTheHomePage()
        {
            await WelcomePage();
            Tap("Dalej");
            Tap("przyłożenie karty");
            // Leaving the page stops the reader, so a tag presented now is reported as not read.
            Run("back");
            Assert.Contains("the NFC reader is not reading now", Run("nfc 1A2B3C4D"));
            Tap("przyłożenie karty");

            // With the reader page open again, the tag fills the form's number entry.
            var form = Run("nfc 1A2B3C4D");
            Assert.Contains("[entry] 1295788826", form);
            Run("type 2 Kowalska");
            Assert.Contains("Wystąpił błąd na serwerze.", await AppEnvironment.Instance.BehindAGatewayFailing("GetUserInfo", () => Task.FromResult(Tap("Zaloguj się"))));
            Tap("Zamknij");
            var screen = Tap("Zaloguj się");

            Assert.Contains("== HomePage", screen);
            Assert.Equal("000123", (await new UseCaseFactory().GetCurrentLoginUserUseCase().Use()).Card.CardNumber);
        }

        [Fact]
        public async Task WithNoServerTheWelcomePageShowsTheNoConnectionAlert()
        {
            await WelcomePage();

            // The port was free a moment earlier, so the connection is refused and the
            // no-connection alert is expected.
            var screen = await AppEnvironment.WithServerAt(AppEnvironment.NoServerAddress(), () => Task.FromResult(Session.Execute("tap 1")));

            Assert.Contains("Brak dostępu do Internetu!", screen);
            Session.Execute("tap 1");
        }

        [Fact]
        public async Task APhotoThatCannotBeSentShowsTheNoConnectionAlert()
        {
            await HomeOfAnna();
            Tap("Wiadomości");
            Tap("Zgłoś usterkę");
            var photo = Path.Combine(AppEnvironment.Instance.DataFolder, "photo.png");
            // A blank 40x30 PNG is written to the test data folder and handed to the app as the
            // picked photo.
            using (var bitmap = new SKBitmap(40, 30))
            using (var data = bitmap.Encode(SKEncodedImageFormat.Png, 100))
                File.WriteAllBytes(photo, data.ToArray());
            Run("photo " + photo);

            var screen = await AppEnvironment.WithServerAt(AppEnvironment.NoServerAddress(), () => Task.FromResult(Tap("ic_photo_camera")));

            Assert.Contains("Brak dostępu do Internetu!", screen);
            Tap("Zamknij");
        }

        [Fact]
        public async Task AWebButtonWithARelativeLinkOpensItsPage()
        {
            // The seed list is live server data, so the button is removed in finally to keep other
            // tests' home pages unchanged.
            var buttons = CardServer.StoreOf(AppEnvironment.Instance.Server).Seed.FunctionButtons;
            var button = JObject.FromObject(new { ID = 1004, Name = "Konsultacje", Kind = 2, Link = "konsultacje/", Order = 8 });
            buttons.Add(button);
            try
            {
                await HomeOfAnna();

                Assert.Contains("== WebViewPage \"Konsultacje\"", Tap("Konsultacje"));
                Run("back");
            }
            finally
            {
                button.Remove();
            }
        }

        [Fact]
        public async Task CodesTabShowsTheCardsCodesReductionsAndWritesItsNumberToATag()
        {
            await HomeOfAnna();
            Tap("Kody i ulgi");

            Tap("Kod kreskowy");
            // The codes are decoded from the rendered images, so this checks the image generation
            // as well as the values.
            Assert.Equal("00012345", await ShownCode(context => ((BarCodePopupPageViewModel)context).BarCodeImageSource));
            Run("back");
            Tap("Kod QR");
            Assert.Equal("MKM-101-00012345", await ShownCode(context => ((QRCodePopupPageViewModel)context).QRCodeImageSource));
            Run("back");

            var reductions = Tap("Ulgi");
            Assert.Contains("Anna Kowalska", reductions);
            Assert.Contains("31.12.2030", reductions);
            Assert.Contains("Bilet miesięczny", reductions);
            Assert.Contains("Rodzina 3+", reductions);
            Assert.DoesNotContain("Basen miejski", reductions);
            Run("back");

            Tap("NFC");
            Run("nfc 0A0B0C0D");
            // Exactly one record must have been written, holding the number as UTF-8 text.
            var record = ((NFCImplementation)CrossNFC.Current).PublishedRecords.Single();
            Assert.Equal("1295788826", Encoding.UTF8.GetString(record.Payload));
            Run("back");
            Assert.Contains("the NFC reader is not reading now", Run("nfc 0A0B0C0D"));
        }

        [Fact]
        public async Task ChangedGroupMembershipIsSavedAndShownAgain()
        {
            await HomeOfAnna();
            Tap("Wiadomości");
            Tap("Wiadomości osiedlowe");
            var before = Tap("round_groups_green");
            // The test toggles from whichever state it finds, so it passes however earlier runs
            // left the membership.
            var wasMember = before.Contains("[x] Osiedle Leśne");

            Tap(wasMember ? "[x] Osiedle Leśne" : "[ ] Osiedle Leśne");
            Tap("round_save_green");

            // The server seed must show the toggle for group 3, and reopening the groups screen
            // must show it too.
            var anna = CardServer.StoreOf(AppEnvironment.Instance.Server).Seed.Users.Single(user => user.ID == 1);
            Assert.Equal(!wasMember, anna.Groups.Contains(3));
            Assert.Contains(wasMember ? "[ ] Osiedle Leśne" : "[x] Osiedle Leśne", Tap("round_groups_green"));
        }

        [Fact]
        public async Task CardUsageHistoryListsTheUsagesNewestFirst()
        {
            await HomeOfAnna();

            Run("menu");
            var screen = Tap("Historia użycia karty");

            // IndexOf gives -1 for a missing place; otherwise the places must appear in the listed
            // order.
            var places = new[] { "Dom Kultury", "Autobus linii 5", "Basen miejski", "Muzeum Miejskie" }.Select(place => screen.IndexOf(place)).ToList();
            Assert.DoesNotContain(-1, places);
            Assert.Equal(places.OrderBy(index => index), places);
        }

        [Fact]
        public async Task BusRideIsRegisteredOnceWithinTheDelay()
        {
            await HomeOfAnna();
            Tap("Rejestracja przejazdu");
            Assert.DoesNotContain("Nocna: Dworzec - Osiedle Północ | Ostatni przejazd", Session.Render());

            Run("tap 12");
            var lines = Tap("Tak");
            // The line for today's ride appears only after the confirmation.
            Assert.Contains("Nocna: Dworzec - Osiedle Północ | Ostatni przejazd | " + DateTime.Now.ToString("dd.MM.yyyy"), lines);

            Run("tap 12");
            // A second registration right after the first falls within the delay and is refused.
            var refused = Tap("Tak");
            Assert.Contains("nie został zarejestrowany", refused);
            Assert.Contains("przerwa w 10 minut", refused);
            Tap("Zamknij");
        }

        [Fact]
        public async Task CardsAreAddedSwitchedAndDeletedAndAPushStillOpensItsChat()
        {
            // Each login builds a new home page; on a phone the old ones live until the collector
            // takes them, so they are kept alive here.
            var homePages = new List<Page>();
            await HomeOfAnna();
            homePages.Add(App.HomePageLoaded);
            Run("menu");
            Tap("Lista kart w aplikacji");
            Tap("round_plus_green");
            Tap("Tak");
            Tap("Dalej");
            Tap("przyłożenie karty");
            Run("nfc 5E6F7081", "type 2 Wiśniewska");
            Tap("Zaloguj się");
            Assert.Equal("Wiśniewska", (await new UseCaseFactory().GetCurrentLoginUserUseCase().Use()).LastName);
            homePages.Add(App.HomePageLoaded);

            Run("menu");
            Tap("Lista kart w aplikacji");
            var listener = new object();
            bool? changedOnMainThread = null;
            // Records whether the user-changed message is sent on the UI thread. The value stays
            // null if the message never comes, and a null value fails the assert.
            MessagingCenter.Subscribe<CardsListPage>(listener, App.MESSAGE_NOTIFICATION_USER_CHANGED_MESSAGE, page => changedOnMainThread = Session.UiThread.IsCurrent);
            Tap("[tap] Karta ważna do: 31.12.2030");
            Tap("Tak");
            MessagingCenter.Unsubscribe<CardsListPage>(listener, App.MESSAGE_NOTIFICATION_USER_CHANGED_MESSAGE);
            Assert.True(changedOnMainThread);
            Assert.Equal("Kowalska", (await new UseCaseFactory().GetCurrentLoginUserUseCase().Use()).LastName);

            Run("menu");
            Tap("Lista kart w aplikacji");
            Tap("round_cross_red");
            var list = Tap("Tak");
            Assert.DoesNotContain("30.06.2031", list);
            // Only the first stored user remains in the local database after the delete.
            Assert.Equal(new[] { "Kowalska" }, (await UseCaseTests.RepositoryOf().GetUserDAO().GetAllAsync()).Select(user => user.LastName));

            Run("back");
            // A push naming group 3 and an empty push open different chats.
            Assert.Contains("== ChatPage \"Kontakt z urzędem\"", Run("push {\"PersonGroup_ID\":\"3\"}", "open"));
            Assert.Contains("== ChatPage \"Komunikaty\"", Run("push {}", "open"));
            GC.KeepAlive(homePages);
        }

        [Fact]
        public async Task MyAccountOpensThePortalWithTheUsersToken()
        {
            await HomeOfAnna();

            Run("menu");
            var screen = Tap("Moje Konto");

            Assert.Contains("token=" + (await new UseCaseFactory().GetCurrentLoginUserUseCase().Use()).Token.Value, screen);
        }

        [Fact]
        public async Task LogoutLeavesNothingOfTheUserInTheDatabase()
        {
            await HomeOfAnna();

            Run("menu");
            Tap("Wyloguj");
            Tap("[button] Wyloguj");

            // The user, card, token and message tables must all be empty after logout.
            Assert.Equal(0, await UseCaseTests.RepositoryOf().GetUserDAO().CountAsync());
            Assert.Empty(await UseCaseTests.RepositoryOf().GetCardDAO().GetAllAsync());
            Assert.Empty(await UseCaseTests.RepositoryOf().GetTokenDAO().GetAllAsync());
            Assert.Empty(await UseCaseTests.RepositoryOf().GetMessageDAO().GetAllAsync());
        }

        [Fact]
        public async Task ResumePullsInAMessageTheServerGainedWhileAsleep()
        {
            await HomeOfAnna();
            Run("sleep");
            var messages = CardServer.StoreOf(AppEnvironment.Instance.Server).Seed.Messages;
            var content = "Nowa wiadomość " + Guid.NewGuid();
            // The new message gets the next free ID and a unique text. It is added while the app
            // is asleep, so only the resume can fetch it.
            messages.Add(new Message { ID = messages.Max(message => message.ID) + 1, User = 1, MessageType = 2, SentByGov = 1, Content = content, DateSent = DateTime.UtcNow });

            Run("resume");

            Assert.Contains(await UseCaseTests.RepositoryOf().GetMessageDAO().GetAllAsync(), message => message.Content == content);
        }
    }
}
