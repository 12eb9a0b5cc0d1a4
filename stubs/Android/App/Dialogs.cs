// Stands in for Android.App's dialogs and notifications and Android.Widget.Toast of Mono.Android: an
// AlertDialog is kept while shown so the device can print it and press its buttons or items; toasts and
// notifications (with their PendingIntent, so the device can open them) are kept for the device to show.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Media;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        internal Context Owner;
        internal bool Cancelable = true;
        internal IDialogInterfaceOnDismissListener DismissListener;

        public Window Window { get; } = new Window();

        internal bool Showing { get { lock (Host.Dialogs) return Host.Dialogs.Contains(this); } }
        public bool IsShowing => Showing;

        public void Show() { lock (Host.Dialogs) if (!Host.Dialogs.Contains(this)) Host.Dialogs.Add(this); }

        public void Dismiss()
        {
            lock (Host.Dialogs) if (!Host.Dialogs.Remove(this)) return;
            DismissListener?.OnDismiss(this);
        }
    }

    public class AlertDialog : Dialog
    {
        internal string Title, Message;
        internal string[] Items;
        internal View View;
        internal EventHandler<DialogClickEventArgs> OnItem;
        internal readonly List<(int which, string text, EventHandler<DialogClickEventArgs> handler)> Buttons = new List<(int, string, EventHandler<DialogClickEventArgs>)>();

        // a press as on the phone: the handler with this dialog as sender, then the dialog closes
        internal void Press(int which, EventHandler<DialogClickEventArgs> handler)
        {
            handler?.Invoke(this, new DialogClickEventArgs(which));
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog _d = new AlertDialog();

            public Builder(Context context) { _d.Owner = context; }

            /// <summary>
            /// Create returns the single dialog this builder fills, the same one on every call,
            /// while Android's AlertDialog.Builder.create makes a new dialog each time.
            /// </summary>
            public AlertDialog Create() => _d;
            public AlertDialog Show() { _d.Show(); return _d; }
            public Builder SetCancelable(bool cancelable) { _d.Cancelable = cancelable; return this; }
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { _d.Items = items; _d.OnItem = handler; return this; }
            public Builder SetMessage(string message) { _d.Message = message; return this; }
            public Builder SetTitle(string title) { _d.Title = title; return this; }
            public Builder SetView(View view) { _d.View = view; return this; }
            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener listener) { _d.DismissListener = listener; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-1, text, handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-2, text, handler);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-3, text, handler);

            Builder Button(int which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                _d.Buttons.RemoveAll(b => b.which == which);
                _d.Buttons.Add((which, text, handler));
                return this;
            }
        }
    }

    public class Notification : Java.Lang.Object
    {
        internal string Title, Text;
        internal bool AutoCancel;
        internal PendingIntent ContentIntent;
    }

    public enum NotificationImportance { Default = 3 }

    public class NotificationChannel : Java.Lang.Object
    {
        /// <summary>
        /// The id, name and importance are dropped here, and SetSound does nothing, whereas Android
        /// keeps all of them on the channel.
        /// </summary>
        public NotificationChannel(string id, string name, NotificationImportance importance) { }
        public string Description { get; set; }
        public void SetSound(Android.Net.Uri sound, AudioAttributes audioAttributes) { }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public void CreateNotificationChannel(NotificationChannel channel) { }

        public void Notify(int id, Notification notification)
        {
            lock (Host.Notes) { Host.Notes[id] = notification; Host.NewNotes.Add(id); }
        }
    }

    [Flags]
    public enum PendingIntentFlags { }

    public class PendingIntent : Java.Lang.Object
    {
        internal Intent Intent;

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { Intent = intent };
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        string _text;

        /// <summary>
        /// The duration is ignored and SetGravity does nothing, while Android uses both when it
        /// shows the toast.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { _text = text };
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }
        public void Show() { lock (Host.Toasts) Host.Toasts.Add(_text); }
    }
}
