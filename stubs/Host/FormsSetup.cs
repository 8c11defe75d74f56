// Stands in for the Android head's start-up (MainActivity calling Forms.Init): Xamarin.Forms set up without a renderer.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BriraLio.Domain.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BriraLio.Host
{
    /// <summary>
    /// Sets up Xamarin.Forms as the Android head does (main thread, ticker, screen metrics, system
    /// resources, platform services), with no renderer.
    /// </summary>
    public static class FormsSetup
    {
        /// <summary>
        /// A common phone: 411 x 823 dp at 2.625 pixels per dp.
        /// </summary>
        public const int ScreenWidth = 411;
        public const int ScreenHeight = 823;
        public const double Density = 2.625;

        private static readonly object sync = new object();

        /// <summary>
        /// The app's main thread; null before Init.
        /// </summary>
        public static UiThread UiThread { get; private set; }

        /// <summary>
        /// How many times faster than real time animations run; 10 plays a 2 s animation in 0.2 s.
        /// </summary>
        public static double AnimationSpeed { get; set; } = 10;

        /// <summary>
        /// True once the app has called Application.Quit.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        internal static HostTicker AnimationTicker { get; private set; }

        /// <summary>
        /// Sets everything up once; later calls do nothing.
        /// </summary>
        public static void Init()
        {
            lock (sync)
            {
                if (UiThread != null)
                {
                    return;
                }
                var uiThread = new UiThread();
                AnimationTicker = new HostTicker(uiThread);
                Device.PlatformServices = new HostPlatformServices(uiThread);
                Device.Info = new HostDeviceInfo();
                Ticker.SetDefault(AnimationTicker);
                DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
                DependencyService.RegisterSingleton<IDeserializer>(new PropertiesStore());
                DependencyService.RegisterSingleton<IAppInfoService>(new AppInfoService());
                DependencyService.RegisterSingleton<IBarcodeService>(new BarcodeService());
                DependencyService.RegisterSingleton<IOpenAppService>(new OpenAppService());
                DependencyService.RegisterSingleton<IPushNotificationsService>(new PushNotificationsService());
                DependencyService.RegisterSingleton<IBaseUrlService>(new BaseUrlService());
                UiThread = uiThread;
            }
        }
    }

    /// <summary>
    /// The main thread: runs posted work in order and is the SynchronizationContext there, so the
    /// app's awaits come back to it; counts the async void methods still running.
    /// </summary>
    public sealed class UiThread : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback Callback, object State, bool IsAppWork)> queue =
            new BlockingCollection<(SendOrPostCallback, object, bool)>();

        private readonly Thread thread;

        private volatile bool running;

        private int operations;

        private long activity;

        public UiThread()
        {
            thread = new Thread(Run) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        /// <summary>
        /// Raised on the main thread whenever its queue has run empty.
        /// </summary>
        public event Action Idle;

        public bool IsCurrent => Thread.CurrentThread == thread;

        /// <summary>
        /// True while work is queued or running.
        /// </summary>
        public bool IsBusy => running || queue.Count > 0;

        /// <summary>
        /// Async void methods started on the main thread and not yet finished.
        /// </summary>
        public int PendingOperations => Volatile.Read(ref operations);

        /// <summary>
        /// Grows with every piece of the app's work done here (not the Host's Invoke calls).
        /// </summary>
        public long Activity => Interlocked.Read(ref activity);

        public void Touch() => Interlocked.Increment(ref activity);

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state, true));

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        public override SynchronizationContext CreateCopy() => this;

        public void BeginInvoke(Action action) => Post(state => ((Action)state)(), action);

        public void Invoke(Action action) => Invoke<object>(() =>
        {
            action();
            return null;
        });

        /// <summary>
        /// Runs the function on the main thread and waits (at most 30 s) for its result.
        /// </summary>
        public T Invoke<T>(Func<T> function)
        {
            if (IsCurrent)
            {
                return function();
            }
            T result = default;
            ExceptionDispatchInfo error = null;
            var done = new ManualResetEventSlim();
            queue.Add((state =>
            {
                try
                {
                    result = function();
                }
                catch (Exception exception)
                {
                    error = ExceptionDispatchInfo.Capture(exception);
                }
                done.Set();
            }, null, false));
            if (!done.Wait(TimeSpan.FromSeconds(30)))
            {
                throw new TimeoutException("The main thread is blocked.");
            }
            error?.Throw();
            return result;
        }

        private void Run()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                if (!queue.TryTake(out var item))
                {
                    Guard(() => Idle?.Invoke());
                    item = queue.Take();
                }
                running = true;
                Guard(() => item.Callback(item.State));
                running = false;
                if (item.IsAppWork)
                {
                    Touch();
                }
            }
        }

        /// <summary>
        /// On a phone an exception here ends the app; the Host reports it and goes on.
        /// </summary>
        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine("[host] unhandled exception on the main thread: " + exception);
            }
        }
    }

    /// <summary>
    /// Forms' platform services as on Android, on the main thread above.
    /// </summary>
    internal sealed class HostPlatformServices : IPlatformServices
    {
        private static readonly HttpClient http = new HttpClient();

        private static readonly HashSet<Timer> timers = new HashSet<Timer>();

        private readonly UiThread uiThread;

        public HostPlatformServices(UiThread uiThread)
        {
            this.uiThread = uiThread;
        }

        public bool IsInvokeRequired => !uiThread.IsCurrent;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => uiThread.BeginInvoke(action);

        public Ticker CreateTicker() => FormsSetup.AnimationTicker;

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        /// <summary>
        /// Android's sizes in dp.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
            new Dictionary<NamedSize, double> { [NamedSize.Micro] = 10, [NamedSize.Medium] = 17, [NamedSize.Large] = 22, [NamedSize.Body] = 16,
                [NamedSize.Caption] = 12, [NamedSize.Header] = 96, [NamedSize.Title] = 24, [NamedSize.Subtitle] = 16 }.GetValueOrDefault(size, 14);

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("No isolated storage on this host.");

        public void OpenUriAction(Uri uri) => Xamarin.Essentials.Launcher.TryOpenAsync(uri);

        public void QuitApplication() => FormsSetup.QuitRequested = true;

        /// <summary>
        /// Nothing is drawn, so every view measures as a small box.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 40)));

        /// <summary>
        /// A real timer whose callback runs on the main thread until it returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(state => uiThread.BeginInvoke(() =>
            {
                if (!callback())
                {
                    lock (timers)
                    {
                        timers.Remove(timer);
                    }
                    timer.Dispose();
                }
            }));
            lock (timers)
            {
                timers.Add(timer);
            }
            timer.Change(interval, interval);
        }
    }

    /// <summary>
    /// Ticks every 16 ms on the main thread, moving animations on by the elapsed time times
    /// FormsSetup.AnimationSpeed, so FadeTo, TranslateTo and the like finish.
    /// </summary>
    internal sealed class HostTicker : Ticker
    {
        private readonly UiThread uiThread;

        private readonly Stopwatch clock = Stopwatch.StartNew();

        private Timer timer;

        private long last;

        private int tickQueued;

        public HostTicker(UiThread uiThread)
        {
            this.uiThread = uiThread;
        }

        /// <summary>
        /// True while an animation runs.
        /// </summary>
        public bool IsRunning => Volatile.Read(ref timer) != null;

        protected override void EnableTimer()
        {
            last = clock.ElapsedMilliseconds;
            Volatile.Write(ref timer, new Timer(state =>
            {
                if (Interlocked.Exchange(ref tickQueued, 1) == 0)
                {
                    uiThread.BeginInvoke(Tick);
                }
            }, null, 16, 16));
        }

        protected override void DisableTimer() => Interlocked.Exchange(ref timer, null)?.Dispose();

        private void Tick()
        {
            Volatile.Write(ref tickQueued, 0);
            long now = clock.ElapsedMilliseconds;
            long step = (long)((now - last) * FormsSetup.AnimationSpeed);
            last = now;
            if (IsRunning)
            {
                SendSignals(step);
            }
        }
    }

    /// <summary>
    /// A phone in portrait.
    /// </summary>
    internal sealed class HostDeviceInfo : DeviceInfo
    {
        public HostDeviceInfo()
        {
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize => new Size(FormsSetup.ScreenWidth * FormsSetup.Density, FormsSetup.ScreenHeight * FormsSetup.Density);

        public override Size ScaledScreenSize => new Size(FormsSetup.ScreenWidth, FormsSetup.ScreenHeight);

        public override double ScalingFactor => FormsSetup.Density;
    }

    /// <summary>
    /// The system text styles (Device.Styles); Forms 5's Application needs them.
    /// </summary>
    internal sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            var sizes = new Dictionary<string, double>
            {
                [Device.Styles.TitleStyleKey] = 24, [Device.Styles.SubtitleStyleKey] = 16, [Device.Styles.BodyStyleKey] = 16,
                [Device.Styles.CaptionStyleKey] = 12, [Device.Styles.ListItemTextStyleKey] = 16, [Device.Styles.ListItemDetailTextStyleKey] = 14
            };
            foreach (var size in sizes)
            {
                resources[size.Key] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size.Value } } };
            }
            return resources;
        }
    }

    /// <summary>
    /// Application.Properties, kept in memory.
    /// </summary>
    internal sealed class PropertiesStore : IDeserializer
    {
        private IDictionary<string, object> properties = new Dictionary<string, object>();

        public Task<IDictionary<string, object>> DeserializePropertiesAsync() =>
            Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>(properties));

        public Task SerializePropertiesAsync(IDictionary<string, object> values)
        {
            properties = new Dictionary<string, object>(values);
            return Task.CompletedTask;
        }
    }
}
