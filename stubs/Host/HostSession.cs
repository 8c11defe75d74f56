// Stands in for the Android head's activity and its user: runs the app's life cycle and carries out typed commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;
using Plugin.FirebasePushNotification;
using Plugin.Media;
using Plugin.NFC;
using Xamarin.Forms;

namespace BriraLio.Host
{
    /// <summary>
    /// One run of an app: creates and starts it on the main thread, then Execute carries out a
    /// command, waits until the app settles and returns the screen as text.
    /// </summary>
    public sealed class HostSession : IDisposable
    {
        public const string Help = "commands: tap N | type N TEXT | back | menu | nfc HEX | photo PATH | push JSON | open | sleep | resume | quit";

        private static readonly object monitorSync = new object();

        private static bool monitoring;

        private static int httpRequests;

        /// <summary>
        /// Creates the application on the main thread (after FormsSetup.Init) and runs its start.
        /// </summary>
        public HostSession(Func<Application> createApplication)
        {
            FormsSetup.Init();
            StartMonitoring();
            UiThread = FormsSetup.UiThread;
            Screen = UiThread.Invoke(() => new Screen());
            UiThread.Idle += Screen.Update;
            Application = UiThread.Invoke(createApplication);
            Application.PropertyChanging += ClearModalsOnNewMainPage;
            UiThread.Invoke(Application.SendStart);
            WaitUntilSettled();
        }

        public Application Application { get; }

        /// <summary>
        /// As the platform does, a new main page takes the place of the old one with its modal
        /// pages.
        /// </summary>
        private void ClearModalsOnNewMainPage(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage) && Application.MainPage != null)
            {
                while (Application.MainPage.Navigation.ModalStack.Count > 0)
                {
                    Application.MainPage.Navigation.PopModalAsync(false);
                }
            }
        }

        public Screen Screen { get; }

        public UiThread UiThread { get; }

        /// <summary>
        /// The data of the last `push`, which `open` opens.
        /// </summary>
        public IDictionary<string, object> LastPush { get; private set; }

        /// <summary>
        /// True after `quit` or the app's Application.Quit.
        /// </summary>
        public bool HasQuit { get; private set; }

        /// <summary>
        /// How long nothing may happen before the app counts as settled.
        /// </summary>
        public TimeSpan QuietTime { get; set; } = TimeSpan.FromMilliseconds(400);

        /// <summary>
        /// The same while an async void method of the app is still running (and no dialog waits).
        /// </summary>
        public TimeSpan BusyQuietTime { get; set; } = TimeSpan.FromSeconds(3);

        public TimeSpan MaxSettleTime { get; set; } = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Carries out one command line and returns the screen after it, led by a "! ..." line
        /// when the command could not be done. Returns "" for quit.
        /// </summary>
        public string Execute(string command)
        {
            string line = (command ?? "").Trim();
            int space = line.IndexOf(' ');
            string verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            string note;
            try
            {
                note = Run(verb, rest);
            }
            catch (Exception exception) when (exception is FormatException || exception is JsonException)
            {
                note = exception.Message + "; " + Help;
            }
            catch (Exception exception)
            {
                note = "the app failed: " + exception.GetBaseException().Message;
                Console.Error.WriteLine("[host] " + exception);
            }
            if (verb == "quit")
            {
                HasQuit = true;
                return "";
            }
            WaitUntilSettled();
            HasQuit |= FormsSetup.QuitRequested;
            return (note == null ? "" : "! " + note + Environment.NewLine) + Render();
        }

        /// <summary>
        /// The current screen, without waiting.
        /// </summary>
        public string Render() => UiThread.Invoke(Screen.Render);

        /// <summary>
        /// Waits until no main-thread work, HTTP request or animation has happened for
        /// QuietTime (BusyQuietTime while an async void method runs), at most MaxSettleTime.
        /// </summary>
        public void WaitUntilSettled()
        {
            var clock = Stopwatch.StartNew();
            var quietSince = TimeSpan.Zero;
            long seen = -1;
            while (clock.Elapsed < MaxSettleTime)
            {
                Thread.Sleep(20);
                long stamp = UiThread.Activity;
                if (stamp != seen || UiThread.IsBusy || Volatile.Read(ref httpRequests) > 0 || FormsSetup.AnimationTicker.IsRunning)
                {
                    seen = stamp;
                    quietSince = clock.Elapsed;
                    continue;
                }
                var needed = UiThread.PendingOperations > 0 && !Screen.HasDialog ? BusyQuietTime : QuietTime;
                if (clock.Elapsed - quietSince >= needed)
                {
                    // A last renderer pass; if it sets off more work, keep waiting.
                    UiThread.Invoke(Screen.Update);
                    if (!UiThread.IsBusy && UiThread.Activity == seen)
                    {
                        return;
                    }
                }
            }
        }

        public void Dispose()
        {
            UiThread.Idle -= Screen.Update;
            UiThread.Invoke(Screen.Dispose);
        }

        private string Run(string verb, string rest)
        {
            switch (verb)
            {
                case "":
                case "quit":
                    return null;
                case "tap":
                    int tapped = Number(rest);
                    return UiThread.Invoke(() => Screen.Tap(tapped));
                case "type":
                    int space = rest.IndexOf(' ');
                    int typed = Number(space < 0 ? rest : rest.Substring(0, space));
                    return UiThread.Invoke(() => Screen.Type(typed, space < 0 ? "" : rest.Substring(space + 1)));
                case "back":
                    return UiThread.Invoke(Screen.Back);
                case "menu":
                    return UiThread.Invoke(Screen.OpenMenu);
                case "nfc":
                    byte[] identifier = Convert.FromHexString(new string(rest.Where(Uri.IsHexDigit).ToArray()));
                    if (identifier.Length == 0)
                    {
                        throw new FormatException("nfc takes the card's identifier in hex, e.g. nfc 04:A2:2B:1A");
                    }
                    var reader = (NFCImplementation)CrossNFC.Current;
                    var written = reader.PublishedRecords;
                    if (!UiThread.Invoke(() => reader.Present(identifier)))
                    {
                        return "the NFC reader is not reading now";
                    }
                    foreach (var record in reader.PublishedRecords == written ? new NFCNdefRecord[0] : reader.PublishedRecords)
                    {
                        Console.WriteLine("NFC: written to the tag: " + (record.MimeType ?? record.TypeFormat.ToString()) + " " + Encoding.UTF8.GetString(record.Payload ?? new byte[0]));
                    }
                    return null;
                case "photo":
                    string path = rest == "" ? null : Path.GetFullPath(rest);
                    if (path != null && !File.Exists(path))
                    {
                        return "no such file: " + path;
                    }
                    ((MediaImplementation)CrossMedia.Current).NextPhotoPath = path;
                    return null;
                case "push":
                    var data = ParsePush(rest);
                    LastPush = data;
                    UiThread.Invoke(() => ((FirebasePushNotificationImplementation)CrossFirebasePushNotification.Current).Receive(data));
                    return null;
                case "open":
                    if (LastPush == null)
                    {
                        return "no push has arrived";
                    }
                    UiThread.Invoke(() => ((FirebasePushNotificationImplementation)CrossFirebasePushNotification.Current).Open(LastPush));
                    return null;
                case "sleep":
                    UiThread.Invoke(Application.SendSleep);
                    return null;
                case "resume":
                    UiThread.Invoke(Application.SendResume);
                    return null;
                default:
                    return "unknown command; " + Help;
            }
        }

        private static int Number(string value)
        {
            if (!int.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int number))
            {
                throw new FormatException("expected an element number, not \"" + value + "\"");
            }
            return number;
        }

        /// <summary>
        /// A JSON object as a push's data: values are strings, as Firebase delivers them.
        /// </summary>
        private static IDictionary<string, object> ParsePush(string json)
        {
            using (var document = JsonDocument.Parse(json == "" ? "{}" : json))
            {
                if (document.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new FormatException("push takes a JSON object");
                }
                return document.RootElement.EnumerateObject().ToDictionary(property => property.Name,
                    property => (object)(property.Value.ValueKind == JsonValueKind.String ? property.Value.GetString() : property.Value.GetRawText()));
            }
        }

        /// <summary>
        /// Counts the HTTP requests in flight: while one runs the app is still at work.
        /// </summary>
        private static void StartMonitoring()
        {
            lock (monitorSync)
            {
                if (monitoring)
                {
                    return;
                }
                monitoring = true;
                DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
                {
                    if (listener.Name == "HttpHandlerDiagnosticListener")
                    {
                        listener.Subscribe(new Observer<KeyValuePair<string, object>>(pair => Interlocked.Add(ref httpRequests,
                            pair.Key == "System.Net.Http.HttpRequestOut.Start" ? 1 : pair.Key == "System.Net.Http.HttpRequestOut.Stop" ? -1 : 0)));
                    }
                }));
            }
        }

        private sealed class Observer<T> : IObserver<T>
        {
            private readonly Action<T> next;

            public Observer(Action<T> next)
            {
                this.next = next;
            }

            public void OnNext(T value) => next(value);

            public void OnError(Exception error)
            {
            }

            public void OnCompleted()
            {
            }
        }
    }
}
