// The phone's part for the app: loads the app assembly, creates its [Application], starts its MainLauncher
// activity, runs the one UI thread, carries out the device's commands and waits until the app is idle
// (UI queue empty, no HTTP in flight, a quiet moment) so that scripted runs and tests are deterministic.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Preferences;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Firebase.Iid;
using Firebase.Messaging;
using Activity = Android.App.Activity;

namespace Vangsten.Device
{
    public sealed partial class DeviceHost : IDisposable
    {
        static readonly HttpWatch Watch = new HttpWatch();
        static IWebProxy _systemProxy;
        readonly Assembly _app;
        readonly string _server;
        int _toasts, _errors;

        public DeviceHost(string dataDir = null, string server = null, Assembly app = null)
        {
            DataDir = Path.GetFullPath(dataDir ?? Path.Combine(Path.GetTempPath(), "vangsten-device-" + Guid.NewGuid().ToString("N").Substring(0, 8)));
            _server = server;
            _app = app ?? Assembly.Load("Vangsten");
            _systemProxy = _systemProxy ?? HttpClient.DefaultProxy;
            Host.Reset();
        }

        public string DataDir { get; }
        public int QuietMs { get; set; } = 700;
        public int TimeoutMs { get; set; } = 20000;
        public ISet<string> DeniedPermissions => Host.Denied;
        public IReadOnlyList<string> Toasts { get { lock (Host.Toasts) return Host.Toasts.ToList(); } }
        public IReadOnlyList<string> Errors { get { lock (Host.Errors) return Host.Errors.ToList(); } }

        public Activity Activity => Host.Call(() => Host.Top?.Activity, TimeoutMs);

        public T View<T>(string id) where T : View => (T)Host.Call(() => Visible(id, 0), TimeoutMs);

        // the phone boots the app: data folder, proxy, the UI thread, the Application, the launcher activity
        public string Start()
        {
            // .NET's Personal folder is $HOME/Documents: there the app keeps its files and db, as FilesDir on the phone
            Directory.CreateDirectory(Path.Combine(DataDir, "Documents"));
            Environment.SetEnvironmentVariable("HOME", DataDir);
            Host.DataDir = DataDir;
            Host.AppAssembly = _app;
            Host.AppDir = Path.GetDirectoryName(_app.Location);
            if (_server != null) Host.MetaOverrides["testmode"] = "1";
            Host.Online = !File.Exists(Path.Combine(DataDir, "net-off"));
            HttpClient.DefaultProxy = _server != null ? new WebProxy(_server) : _systemProxy;
            DiagnosticListener.AllListeners.Subscribe(Watch);
            // the app's background work starts at once, as on a phone: no wait for the thread pool to grow,
            // which would let a short Task.Delay outlast the quiet moment and the device read the screen too soon
            ThreadPool.GetMinThreads(out var workers, out var io);
            ThreadPool.SetMinThreads(Math.Max(workers, 32), io);
            new Thread(Host.Loop) { IsBackground = true, Name = "UI" }.Start();
            var types = _app.GetTypes();
            Host.Call(() =>
            {
                AppRes.Load();
                var a = types.FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null);
                var ctor = a?.GetConstructor(new[] { typeof(IntPtr), typeof(JniHandleOwnership) });
                Host.Guard(() => { if (ctor != null) ctor.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }); else if (a != null) Activator.CreateInstance(a); });
                if (Host.App == null) new Application();
                var main = types.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                if (main != null) Host.Guard(() => Host.Launch(null, new Intent(Host.App, main), -1));
                return 0;
            }, TimeoutMs);
            var token = Path.Combine(DataDir, "firebase-token");
            if (File.Exists(token)) Host.Token = File.ReadAllText(token);
            else
            {
                File.WriteAllText(token, Host.Token = "fcm-" + Guid.NewGuid().ToString("N"));
                var service = types.FirstOrDefault(t => typeof(FirebaseInstanceIdService).IsAssignableFrom(t));
                if (service != null) Host.Worker(() => ((FirebaseInstanceIdService)Activator.CreateInstance(service)).OnTokenRefresh());
            }
            var idle = WaitIdle();
            return $"data: {DataDir}\n" + (idle ? "" : "(still busy)\n") + Screen();
        }

        public bool WaitIdle(int timeoutMs = -1)
        {
            var end = Environment.TickCount64 + (timeoutMs < 0 ? TimeoutMs : timeoutMs);
            while (!Host.Idle(QuietMs))
            {
                if (Environment.TickCount64 > end) return false;
                Thread.Sleep(20);
            }
            return true;
        }

        // one command line, as README.md lists them; returns the screen after the app is idle again
        public string Execute(string line)
        {
            var command = line.Trim().Split(' ')[0];
            string note = null;
            try
            {
                switch (command)
                {
                    case "wait":
                        Thread.Sleep((int)(1000 * double.Parse(Words(line, 2).ElementAtOrDefault(1) ?? "2", CultureInfo.InvariantCulture)));
                        break;
                    case "push":
                        Push(Words(line, 4));
                        break;
                    default:
                        note = Host.Call(() => Do(command, line), TimeoutMs);
                        break;
                }
            }
            catch (Exception e) when (!(e is OutOfMemoryException))
            {
                note = "?? " + (e is TargetInvocationException ? e.InnerException : e).Message;
            }
            var idle = WaitIdle();
            return (note != null ? note + "\n" : "") + (idle ? "" : "(still busy)\n") + Screen();
        }

        string Do(string command, string line)
        {
            var dialog = TopDialog();
            string[] a;
            switch (command)
            {
                case "tap":
                    a = Words(line, 3);
                    var pref = (Host.Top?.Activity as PreferenceActivity)?.FindPreference(a[1]);
                    if (pref != null && dialog == null)
                    {
                        // A disabled preference here, and a disabled view further down, make the
                        // command fail with an ArgumentException, whereas Android ignores a tap on
                        // it and raises no click.
                        if (!pref.IsEnabled) throw new ArgumentException(a[1] + " is disabled");
                        Host.Guard(pref.Click);
                        return null;
                    }
                    var v = Visible(a[1], a.Length > 2 ? int.Parse(a[2]) : 0);
                    if (!v.Enabled) throw new ArgumentException(a[1] + " is disabled");
                    Host.Guard(v.Tap);
                    return null;
                case "type":
                    a = Words(line, 3);
                    var t = Visible(a[1], 0);
                    var text = a.Length > 2 ? a[2] : "";
                    if (!t.Enabled || !(t is EditText || t is DatePicker)) throw new ArgumentException($"{a[1]} takes no input");
                    if (t is DatePicker dp) Host.Guard(() => dp.DateTime = DateTime.Parse(text, CultureInfo.InvariantCulture));
                    else Host.Guard(() => ((TextView)t).Text = text);
                    return null;
                case "item":
                    a = Words(line, 3);
                    var n = int.Parse(a[2]);
                    if (a[1] == "dialog")
                    {
                        if (dialog?.Items == null || n >= dialog.Items.Length) throw new ArgumentException("no dialog item " + n);
                        Host.Guard(() => dialog.Press(n, dialog.OnItem));
                        return null;
                    }
                    var list = Visible(a[1], 0) as ListView ?? throw new ArgumentException(a[1] + " is not a list");
                    if (n < 0 || n >= (list.RawAdapter?.Count ?? 0)) throw new ArgumentException($"{a[1]} has no row {n}");
                    Host.Guard(() => list.ClickItem(n));
                    return null;
                case "select":
                    a = Words(line, 3);
                    var s = Visible(a[1], 0);
                    var i = int.Parse(a[2]);
                    var tabs = s as TabHost ?? (s is TabWidget ? (s.Parent as View)?.Parent as TabHost : null);
                    if (tabs != null && (i < 0 || i >= tabs.Tabs.Count)) throw new ArgumentException("no tab " + i);
                    if (tabs != null) Host.Guard(() => tabs.SetCurrentTab(i));
                    else if (s is AdapterView sp && i >= 0 && i < (sp.RawAdapter?.Count ?? 0)) Host.Guard(() => sp.SetSelection(i));
                    else throw new ArgumentException($"{a[1]} cannot select {i}");
                    return null;
                case "link":
                    var k = int.Parse(Words(line, 2)[1]);
                    foreach (var web in Shown().OfType<WebView>())
                    {
                        if (k < web.Links.Count) { Host.Guard(() => web.Follow(k)); return null; }
                        k -= web.Links.Count;
                    }
                    throw new ArgumentException("no link " + line.Substring(5));
                case "button":
                    var label = Words(line, 2)[1];
                    if (dialog == null) throw new ArgumentException("no dialog is open");
                    var b = dialog.Buttons.FindIndex(x => string.Equals(x.text, label, StringComparison.OrdinalIgnoreCase));
                    var it = Array.FindIndex(dialog.Items ?? new string[0], x => string.Equals(x, label, StringComparison.OrdinalIgnoreCase));
                    if (b >= 0) Host.Guard(() => dialog.Press(dialog.Buttons[b].which, dialog.Buttons[b].handler));
                    else if (it >= 0) Host.Guard(() => dialog.Press(it, dialog.OnItem));
                    else throw new ArgumentException("the dialog has no button " + label);
                    return null;
                case "menu":
                    a = Words(line, 2);
                    var act = Host.Top?.Activity ?? throw new ArgumentException("no activity");
                    var menu = new Menu();
                    // Every menu command builds a fresh Menu and calls OnCreateOptionsMenu again,
                    // and OnPrepareOptionsMenu is never called. Android calls OnCreateOptionsMenu
                    // once, until the menu is invalidated, and calls OnPrepareOptionsMenu each
                    // time the menu is shown.
                    Host.Guard(() => act.OnCreateOptionsMenu(menu));
                    if (a.Length == 1) return menu.Items.Count == 0 ? "(no menu)" : string.Join("\n", menu.Items.Select((m, x) => $"menu [{x}] {m.Title}"));
                    var item = menu.Items.ElementAtOrDefault(int.Parse(a[1])) ?? throw new ArgumentException("no menu item " + a[1]);
                    Host.Guard(() => act.OnOptionsItemSelected(item));
                    return null;
                case "back":
                    if (dialog != null) { if (dialog.Cancelable) Host.Guard(dialog.Dismiss); return null; }
                    if (Host.Top?.Activity != null) Host.Guard(Host.Top.Activity.Finish);
                    else if (Host.Top != null) Host.Remove(Host.Top, true);
                    return null;
                case "gps":
                    var ll = Words(line, 2)[1].Split(',');
                    Host.SetFix(double.Parse(ll[0], CultureInfo.InvariantCulture), double.Parse(ll[1], CultureInfo.InvariantCulture));
                    return null;
                case "pick":
                    var file = Words(line, 2)[1];
                    if (!File.Exists(file)) throw new ArgumentException("no file " + file);
                    Host.Pick(file);
                    return null;
                case "open":
                    Host.Open(int.Parse(Words(line, 2)[1]));
                    return null;
                case "net":
                    // like flight mode, the setting outlives the app: a restart on this data folder keeps it
                    Host.Online = Words(line, 2)[1] != "off";
                    if (Host.Online) File.Delete(Path.Combine(DataDir, "net-off"));
                    else File.WriteAllText(Path.Combine(DataDir, "net-off"), "");
                    return null;
                default:
                    throw new ArgumentException("unknown command " + command);
            }
        }

        // a push message reaches the app's FirebaseMessagingService subclass, off the UI thread as on the phone
        void Push(string[] w)
        {
            if (w.Length < 4) throw new ArgumentException("push TYPE TITLE TEXT");
            var type = _app.GetTypes().FirstOrDefault(t => typeof(FirebaseMessagingService).IsAssignableFrom(t))
                ?? throw new ArgumentException("the app has no FirebaseMessagingService");
            var data = new Dictionary<string, string> { ["type"] = w[1], ["title"] = w[2], ["message"] = w[3] };
            Host.Worker(() => ((FirebaseMessagingService)Activator.CreateInstance(type)).OnMessageReceived(new RemoteMessage(data, w[2], w[3])));
        }

        static AlertDialog TopDialog() { lock (Host.Dialogs) return Host.Dialogs.OfType<AlertDialog>().LastOrDefault(); }

        // the n-th visible view with this id name, list rows included; a dialog keeps the screen below it
        View Visible(string name, int n)
        {
            if (TopDialog() != null) throw new ArgumentException("a dialog is open: use button, item dialog N or back");
            var id = AppRes.Get("Id", name);
            if (id == 0) id = AppRes.Get("AndroidId", name.ToLowerInvariant());
            if (id == 0) throw new ArgumentException($"there is no id {name} in Resource.Id");
            return Shown().Where(v => v.Id == id).ElementAtOrDefault(n) ?? throw new ArgumentException($"no view {name} on the screen");
        }

        internal const int Rows = 50;

        static List<View> Shown()
        {
            var views = new List<View>();
            void Walk(View v)
            {
                if (v == null || v.Visibility != ViewStates.Visible) return;
                views.Add(v);
                if (v is ViewGroup g) foreach (var c in g.Children) Walk(c);
                if (v is ListView list) foreach (var r in list.BuildRows(Rows)) Walk(r);
            }
            Walk(Host.Top?.Activity?.Content);
            return views;
        }

        // words of a command line; the last word is the rest of the line (quotes group words)
        static string[] Words(string line, int max)
        {
            var words = new List<string>();
            var rest = line.Trim();
            while (rest.Length > 0)
            {
                if (words.Count == max - 1) { words.Add(rest.Length > 1 && rest[0] == '"' && rest.EndsWith("\"") ? rest.Substring(1, rest.Length - 2) : rest); break; }
                var quoted = rest[0] == '"';
                var end = quoted ? rest.IndexOf('"', 1) : rest.IndexOf(' ');
                if (end < 0) end = rest.Length;
                words.Add(quoted ? rest.Substring(1, end - 1) : rest.Substring(0, end));
                rest = rest.Substring(Math.Min(rest.Length, end + 1)).TrimStart();
            }
            return words.ToArray();
        }

        public void Dispose() => Host.Reset();

        // counts the HTTP requests in flight (HttpClient's own diagnostics), for the idle wait
        sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            bool _subscribed;

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name != "HttpHandlerDiagnosticListener" || _subscribed) return;
                _subscribed = true;
                listener.Subscribe(this);
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key.EndsWith("HttpRequestOut.Start")) Interlocked.Increment(ref Host.Http);
                else if (e.Key.EndsWith("HttpRequestOut.Stop")) Interlocked.Decrement(ref Host.Http);
                Host.Touch();
            }

            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }
    }
}
