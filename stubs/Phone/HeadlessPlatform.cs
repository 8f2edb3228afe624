// The phone platform stand-in: Xamarin.Forms platform services without a phone or a renderer.
// It reports RuntimePlatform "Android", runs one UI thread (MainLoop) that the host and the tests
// pump, raises Appearing/Disappearing as pages are pushed, popped and replaced, and lets pops
// finish after the caller continues, as a renderer does. Used by the text host and the tests.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace VelroMex.Phone
{
    /// <summary>
    /// The UI thread: work posted to it (awaits resuming, BeginInvokeOnMainThread, timers) runs only
    /// while someone pumps it, on the pumping thread.
    /// </summary>
    public sealed class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback callback, object state)> queue = new BlockingCollection<(SendOrPostCallback, object)>();

        /// <summary>The thread that counts as the UI thread (the last one that entered the loop).</summary>
        public int ThreadId { get; private set; } = Environment.CurrentManagedThreadId;

        /// <summary>Run after each work item (the platform checks which page is showing).</summary>
        public Action AfterEach { get; set; }

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Environment.CurrentManagedThreadId == ThreadId) { d(state); return; }
            using var done = new ManualResetEventSlim();
            Post(s => { try { d(s); } finally { done.Set(); } }, state);
            done.Wait();
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Makes the calling thread the UI thread.</summary>
        public void Enter()
        {
            ThreadId = Environment.CurrentManagedThreadId;
            SetSynchronizationContext(this);
        }

        bool RunOne(int waitMs)
        {
            if (!queue.TryTake(out var work, waitMs)) return false;
            work.callback(work.state);
            AfterEach?.Invoke();
            return true;
        }

        /// <summary>Runs the loop for ms milliseconds.</summary>
        public void RunFor(int ms)
        {
            Enter();
            var end = DateTime.UtcNow.AddMilliseconds(ms);
            while (DateTime.UtcNow < end) RunOne(5);
        }

        /// <summary>Runs the loop until task completes (at most ms milliseconds), then returns its result or throws its error.</summary>
        public void RunUntil(Task task, int ms = 10000)
        {
            Enter();
            var end = DateTime.UtcNow.AddMilliseconds(ms);
            while (!task.IsCompleted && DateTime.UtcNow < end) RunOne(5);
            task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Runs the loop until it is idle: no work queued, no HTTP request open and no pool work
        /// waiting, for quietMs milliseconds (at most maxMs in all). Timers further away than
        /// quietMs are not waited for.
        /// </summary>
        public void RunUntilIdle(int quietMs = 250, int maxMs = 20000)
        {
            Enter();
            var end = DateTime.UtcNow.AddMilliseconds(maxMs);
            var quietSince = DateTime.UtcNow;
            while (DateTime.UtcNow < end)
            {
                if (RunOne(5) || HttpActivity.Open > 0 || ThreadPool.PendingWorkItemCount > 0) quietSince = DateTime.UtcNow;
                else if ((DateTime.UtcNow - quietSince).TotalMilliseconds >= quietMs) return;
            }
        }
    }

    /// <summary>Counts the HTTP requests of this process that have not been answered yet.</summary>
    public static class HttpActivity
    {
        static int open;
        static ActivityListener listener;

        public static int Open => Volatile.Read(ref open);

        /// <summary>Starts counting (once per process).</summary>
        public static void Start()
        {
            if (listener != null) return;
            listener = new ActivityListener
            {
                ShouldListenTo = source => source.Name == "System.Net.Http",
                Sample = (ref ActivityCreationOptions<ActivityContext> options) => ActivitySamplingResult.AllData,
                ActivityStarted = activity => Interlocked.Increment(ref open),
                ActivityStopped = activity => Interlocked.Decrement(ref open),
            };
            ActivitySource.AddActivityListener(listener);
        }
    }

    public sealed class HeadlessPlatform : IPlatformServices, ISystemResourcesProvider
    {
        readonly List<string> openedUris = new List<string>();
        readonly HashSet<NavigationPage> watched = new HashSet<NavigationPage>();
        Application app;
        Page shown;

        HeadlessPlatform(MainLoop loop)
        {
            Loop = loop;
            loop.AfterEach = Sync;
        }

        /// <summary>The platform in use (null before Start).</summary>
        public static HeadlessPlatform Current { get; private set; }

        public MainLoop Loop { get; }

        /// <summary>
        /// Installs the platform (once per process) and makes the calling thread the UI thread.
        /// Call it before creating the App.
        /// </summary>
        public static HeadlessPlatform Start()
        {
            if (Current == null)
            {
                Current = new HeadlessPlatform(new MainLoop());
                Device.PlatformServices = Current;
                DependencyService.RegisterSingleton<ISystemResourcesProvider>(Current);
                HttpActivity.Start();
                // The UI thread may itself be a pool thread (tests) and blocks while it waits for
                // work: keep enough pool threads ready for timers and requests to go on meanwhile.
                ThreadPool.GetMinThreads(out var workers, out var ports);
                ThreadPool.SetMinThreads(Math.Max(workers, 16), ports);
            }
            Current.Loop.Enter();
            return Current;
        }

        /// <summary>Creates the app on the UI thread, sends it start and shows its main page.</summary>
        public T Launch<T>(Func<T> create) where T : Application
        {
            Loop.Enter();
            var created = create();
            created.SendStart();
            Attach(created);
            return created;
        }

        /// <summary>Addresses the app asked the phone to open (Device.OpenUri), oldest first; taking them empties the list.</summary>
        public List<string> TakeOpenedUris()
        {
            lock (openedUris) { var taken = new List<string>(openedUris); openedUris.Clear(); return taken; }
        }

        // Pages: appearing and disappearing

        /// <summary>Follows this application's pages from now on (Launch calls it).</summary>
        public void Attach(Application application)
        {
            if (application == app) return;
            if (app != null)
            {
                app.PropertyChanged -= OnAppPropertyChanged;
                app.ModalPushed -= OnModalPushed;
                app.ModalPopped -= OnModalPopped;
            }
            app = application;
            app.PropertyChanged += OnAppPropertyChanged;
            app.ModalPushed += OnModalPushed;
            app.ModalPopped += OnModalPopped;
            Sync();
        }

        void OnAppPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(Application.MainPage)) return;
            // A new main page replaces everything shown, the modal pages included, as a phone does.
            if (app.MainPage?.Navigation.ModalStack is List<Page> modals) modals.Clear();
            Sync();
        }

        void OnModalPushed(object sender, ModalPushedEventArgs e) => Sync();
        void OnModalPopped(object sender, ModalPoppedEventArgs e) => Sync();
        void OnNavigated(object sender, NavigationEventArgs e) => Sync();

        /// <summary>The page the user sees (below any popup): the top modal page, else the main page; inside a NavigationPage its current page.</summary>
        public static Page VisiblePage(Application application)
        {
            var main = application?.MainPage;
            if (main == null) return null;
            var top = main.Navigation.ModalStack.LastOrDefault() ?? main;
            while (top is IPageContainer<Page> container && container.CurrentPage != null) top = container.CurrentPage;
            return top;
        }

        /// <summary>Sends Disappearing to the page that stopped showing and Appearing to the one now showing.</summary>
        public void Sync()
        {
            if (app == null) return;
            WatchNavigationPages();
            var top = VisiblePage(app);
            if (top == shown) return;
            var old = shown;
            shown = top;
            old?.SendDisappearing();
            top?.SendAppearing();
        }

        void WatchNavigationPages()
        {
            var main = app.MainPage;
            if (main == null) return;
            foreach (var page in new[] { main }.Concat(main.Navigation.ModalStack))
                if (page is NavigationPage nav && watched.Add(nav))
                {
                    nav.Pushed += OnNavigated;
                    nav.Popped += OnNavigated;
                    nav.PoppedToRoot += OnNavigated;
                    ((INavigationPageController)nav).PopRequested += OnPopRequested;
                }
        }

        // A renderer finishes a pop after its animation: the caller's code after PopAsync runs first.
        void OnPopRequested(object sender, NavigationRequestedEventArgs e)
        {
            var done = new TaskCompletionSource<bool>();
            e.Task = done.Task;
            Loop.Post(_ => done.SetResult(true), null);
        }

        // IPlatformServices

        public string RuntimePlatform => Device.Android;
        public bool IsInvokeRequired => Environment.CurrentManagedThreadId != Loop.ThreadId;
        public void BeginInvokeOnMainThread(Action action) => Loop.Post(_ => action(), null);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Loop.Post(__ =>
            {
                if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan);
                else timer.Dispose();
            }, null), null, interval, Timeout.InfiniteTimeSpan);
        }

        public Ticker CreateTicker() => new LoopTicker(Loop);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 14,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            NamedSize.Body => 16,
            NamedSize.Caption => 12,
            NamedSize.Header => 96,
            NamedSize.Subtitle => 16,
            NamedSize.Title => 24,
            _ => 14,
        };

        public Color GetNamedColor(string name) => Color.Default;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(new MemoryStream());
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("no isolated storage on the phone stand-in");

        public void OpenUriAction(Uri uri)
        {
            lock (openedUris) openedUris.Add(uri.ToString());
        }

        public void QuitApplication() { }
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        // ISystemResourcesProvider

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        /// <summary>Animation ticks, about 60 a second, delivered on the UI thread.</summary>
        sealed class LoopTicker : Ticker
        {
            readonly MainLoop loop;
            Timer timer;

            public LoopTicker(MainLoop loop) => this.loop = loop;

            protected override void EnableTimer() => timer = new Timer(_ => loop.Post(__ => SendSignals(), null), null, 16, 16);

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }
    }
}
