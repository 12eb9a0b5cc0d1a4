// The phone's side behind the stand-in (no Android API of its own): the one UI thread's queue, the activity
// stack with its lifecycle calls, and what the device sets or shows (data folder, meta-data overrides,
// permissions, GPS fix, connectivity, toasts, dialogs, notifications, picked files, app errors).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;

namespace Android.Runtime
{
    internal sealed class Entry
    {
        internal Activity Activity;
        internal Intent Intent;
        internal Activity Caller;
        internal int Code = -1;
        internal bool Resumed;
        internal Result Result = Result.Canceled;
        internal Intent Data;

        internal void Pause() { if (!Resumed) return; Resumed = false; Activity?.CallPause(); }
        internal void Resume() { if (Resumed) return; Resumed = true; Activity?.CallResume(); }
    }

    internal static class Host
    {
        internal static Assembly AppAssembly;
        internal static string AppDir, DataDir;
        internal static readonly Dictionary<string, string> MetaOverrides = new Dictionary<string, string>();
        internal static readonly HashSet<string> Denied = new HashSet<string>(), Granted = new HashSet<string>();
        internal static Location Fix;
        internal static bool Online = true;
        internal static string Token;
        internal static int Sdk = 28;
        internal static Application App;
        internal static readonly List<Entry> Stack = new List<Entry>();
        internal static readonly List<Dialog> Dialogs = new List<Dialog>();
        internal static readonly List<string> Toasts = new List<string>(), Errors = new List<string>();
        internal static readonly SortedDictionary<int, Notification> Notes = new SortedDictionary<int, Notification>();
        internal static readonly List<int> NewNotes = new List<int>();
        internal static readonly List<string> Media = new List<string>();
        internal static readonly List<ILocationListener> Listeners = new List<ILocationListener>();

        static BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        static Thread _ui;
        static int _busy;
        internal static int Http;
        static long _last;

        internal static void Reset()
        {
            _queue.CompleteAdding();
            _queue = new BlockingCollection<Action>();
            App = null; Fix = null; Token = null; Online = true; Http = 0;
            foreach (var l in new System.Collections.IList[] { Stack, Dialogs, Toasts, Errors, NewNotes, Media, Listeners }) l.Clear();
            Notes.Clear(); MetaOverrides.Clear(); Denied.Clear(); Granted.Clear();
            Android.Webkit.WebView.Reset(null);
            lock (SharedPreferences.All) SharedPreferences.All.Clear();
        }

        // The UI thread: runs posted work one by one with a SynchronizationContext, so awaits come back here.
        internal static void Loop()
        {
            var queue = _queue;
            _ui = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            foreach (var action in queue.GetConsumingEnumerable())
            {
                Interlocked.Increment(ref _busy);
                Guard(action);
                Interlocked.Decrement(ref _busy);
                Touch();
            }
        }

        internal static void Guard(Action action)
        {
            // An exception is only added to Errors and the caller goes on, where on Android an
            // uncaught exception on the main thread ends the app.
            try { action(); }
            catch (Exception e) { lock (Errors) Errors.Add(e.ToString()); }
        }

        // work off the UI thread that the idle wait still counts (a service's callback)
        internal static void Worker(Action action)
        {
            Interlocked.Increment(ref _busy);
            System.Threading.Tasks.Task.Run(() => { Guard(action); Interlocked.Decrement(ref _busy); Touch(); });
        }

        internal static void Touch() => Interlocked.Exchange(ref _last, Environment.TickCount64);

        internal static bool OnUi => Thread.CurrentThread == _ui;

        internal static void Post(Action action)
        {
            Touch();
            try { _queue.Add(action); } catch (InvalidOperationException) { }
        }

        internal static void RunOnUi(Action action) { if (OnUi) action(); else Post(action); }

        internal static bool Idle(int quietMs) => _queue.Count == 0 && Volatile.Read(ref _busy) == 0 && Volatile.Read(ref Http) <= 0
            && Environment.TickCount64 - Interlocked.Read(ref _last) >= quietMs;

        // Runs f on the UI thread and waits for it (the device's way in).
        internal static T Call<T>(Func<T> f, int timeoutMs)
        {
            if (OnUi) return f();
            T result = default;
            Exception error = null;
            var done = new ManualResetEventSlim();
            Post(() => { try { result = f(); } catch (Exception e) { error = e; } finally { done.Set(); } });
            if (!done.Wait(timeoutMs)) throw new TimeoutException("the UI thread does not answer (ANR)");
            if (error != null) throw error;
            return result;
        }

        internal static Entry Top => Stack.Count > 0 ? Stack[Stack.Count - 1] : null;

        internal static void Start(Context from, Intent intent, int code) => Post(() => Launch(from as Activity, intent, code));

        internal static void Launch(Activity caller, Intent intent, int code)
        {
            var prev = Top;
            var e = new Entry { Intent = intent, Caller = caller, Code = code };
            // Android would hand an intent with no component to another app; here the entry gets
            // no activity and stands on the stack for the gallery or camera until Pick or a
            // removal answers it.
            if (intent.Component != null)
            {
                var i = (intent.Flags & ActivityFlags.ClearTop) != 0 ? Stack.FindLastIndex(x => x.Activity?.GetType() == intent.Component) : -1;
                if (i >= 0)
                {
                    while (Stack.Count > i) Remove(Top, false);
                    prev = Top;
                }
                e.Activity = (Activity)Activator.CreateInstance(intent.Component);
                e.Activity.Entry = e;
                e.Activity.Intent = intent;
            }
            prev?.Pause();
            Stack.Add(e);
            if (e.Activity == null) return;
            e.Activity.CallCreate();
            if (!e.Activity.Finishing) e.Resume();
            var noHistory = prev?.Activity?.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true;
            if (noHistory && Stack.Contains(prev)) Remove(prev, false);
        }

        internal static void Finish(Activity activity)
        {
            activity.Finishing = true;
            Post(() => Remove(activity.Entry, true));
        }

        internal static void Remove(Entry e, bool resume)
        {
            if (e == null || !Stack.Contains(e)) return;
            var wasTop = e == Top;
            e.Pause();
            Stack.Remove(e);
            if (e.Activity != null) lock (Dialogs) Dialogs.RemoveAll(d => d.Owner == e.Activity);
            var caller = e.Caller?.Entry;
            if (e.Code >= 0 && caller != null && Stack.Contains(caller)) e.Caller.CallResult(e.Code, e.Result, e.Data);
            if (wasTop && resume) Top?.Resume();
            e.Activity?.CallDestroy();
        }

        internal static void RequestPermissions(Activity activity, string[] permissions, int code) => Post(() =>
        {
            var e = activity.Entry;
            e?.Pause();
            // No permission dialog appears as on a real phone: a permission is denied only when
            // its name ends with an entry of Denied (case ignored), and every other one is granted
            // at once.
            var results = permissions.Select(p => Denied.Any(d => p.EndsWith(d, StringComparison.OrdinalIgnoreCase)) ? Permission.Denied : Permission.Granted).ToArray();
            for (var i = 0; i < permissions.Length; i++) if (results[i] == Permission.Granted) Granted.Add(permissions[i]);
            activity.OnRequestPermissionsResult(code, permissions, results);
            if (e != null && e == Top) e.Resume();
        });

        // The gallery's answer to an ActionPick: the file becomes a content:// uri of the media store.
        internal static void Pick(string path)
        {
            var e = Top;
            if (e == null || e.Activity != null) throw new InvalidOperationException("no gallery or camera is open");
            lock (Media) Media.Add(Path.GetFullPath(path));
            e.Result = Result.Ok;
            // The uri's last segment is the 1-based position of the file in Media, not a media
            // store row id; MediaPath maps it back, so a first pick gives .../media/1.
            e.Data = new Intent().SetData(Android.Net.Uri.Parse("content://media/external/images/media/" + Media.Count));
            Remove(e, true);
        }

        internal static string MediaPath(string uri)
        {
            if (uri.StartsWith("file://")) return new System.Uri(uri).LocalPath;
            var last = uri.Substring(uri.LastIndexOf('/') + 1);
            lock (Media) return int.TryParse(last, out var n) && n > 0 && n <= Media.Count ? Media[n - 1] : null;
        }

        internal static void SetFix(double lat, double lng)
        {
            Fix = new Location("gps") { Latitude = lat, Longitude = lng };
            lock (Listeners) foreach (var l in Listeners.ToArray()) Post(() => l.OnLocationChanged(Fix));
        }

        internal static void Open(int id)
        {
            Notification n;
            lock (Notes) { if (!Notes.TryGetValue(id, out n)) throw new InvalidOperationException("no notification " + id); if (n.AutoCancel) Notes.Remove(id); }
            if (n.ContentIntent?.Intent != null) Launch(null, n.ContentIntent.Intent, -1);
        }

        sealed class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Host.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => Call(() => { d(state); return 0; }, Timeout.Infinite);
            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
