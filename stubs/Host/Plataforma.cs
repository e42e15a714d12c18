// Stand-in for the Android host's platform services (Xamarin.Forms has no backend here): the UI
// thread's message loop, a ticker under which animations finish, and the system resources.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    /// <summary>
    /// The UI thread's message loop. It counts the app's async void handlers, so a caller can wait
    /// until the app's pending work is done.
    /// </summary>
    public class Contexto : SynchronizationContext
    {
        public static readonly Contexto Principal = new Contexto();

        readonly BlockingCollection<Action> fila = new BlockingCollection<Action>();
        int pendentes;

        public int Thread { get; set; }

        public Action<Exception> Erro { get; set; }

        public override void Post(SendOrPostCallback d, object state) => fila.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => d(state);

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref pendentes);

        public override void OperationCompleted() => Interlocked.Decrement(ref pendentes);

        /// <summary>
        /// Runs the queued work until nothing is pending; false when the limit passes first.
        /// </summary>
        public bool Esperar(TimeSpan limite)
        {
            var fim = DateTime.UtcNow + limite;
            while (true)
            {
                while (fila.TryTake(out var acao))
                    Rodar(acao);
                if (Volatile.Read(ref pendentes) <= 0)
                    return true;
                var resta = fim - DateTime.UtcNow;
                if (resta <= TimeSpan.Zero)
                    return false;
                if (fila.TryTake(out var proxima, resta))
                    Rodar(proxima);
            }
        }

        void Rodar(Action acao)
        {
            try { acao(); }
            catch (Exception e) { Erro?.Invoke(e); }
        }
    }

    /// <summary>
    /// Drives animations from a timer on the UI thread's loop, so they run to their end.
    /// </summary>
    class Relogio : Ticker
    {
        Timer timer;

        protected override void EnableTimer()
        {
            timer = new Timer(_ => Contexto.Principal.Post(__ => SendSignals(), null), null, 0, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    class ServicosPlataforma : IPlatformServices
    {
        public bool IsInvokeRequired => System.Threading.Thread.CurrentThread.ManagedThreadId != Contexto.Principal.Thread;

        /// <summary>
        /// Always Light here, whereas on Android the theme follows the device's dark mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => Contexto.Principal.Post(_ => action(), null);

        public Ticker CreateTicker() => new Relogio();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Large: return 22;
                default: return 17;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);

        /// <summary>
        /// Throws here, whereas the Android platform returns the app's isolated storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        /// <summary>
        /// Does nothing here, whereas Android opens the URI in another app.
        /// </summary>
        public void OpenUriAction(Uri uri) { }

        public void QuitApplication() { }

        /// <summary>
        /// Always a zero size here, whereas an Android renderer measures the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Contexto.Principal.Post(__ => { if (!callback()) timer.Dispose(); }, null), null, interval, interval);
        }
    }

    class InfoDispositivo : DeviceInfo
    {
        /// <summary>
        /// A fixed phone screen, whereas Android reports the real display.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    class RecursosSistema : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary, whereas Android supplies the Device.Styles entries.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
