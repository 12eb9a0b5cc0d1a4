// Stands in for Android.Views of Mono.Android: the view tree (ids, visibility, enabled, tag, parent/child,
// layout params, click and touch events that the device raises), Window, menus, the layout inflater,
// motion events and gestures, and animations that end at once (posted to the UI thread).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum GravityFlags { Left = 3, CenterVertical = 16, Center = 17 }

    [Flags]
    public enum SoftInput { StateHidden = 2 }

    public enum ScrollbarStyles { InsideOverlay = 0 }

    [Flags]
    public enum StatusBarVisibility { Visible = 0 }

    [Flags]
    public enum SystemUiFlags { LightStatusBar = 8192 }

    [Flags]
    public enum WindowManagerFlags { TranslucentStatus = 67108864, DrawsSystemBarBackgrounds = int.MinValue }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2 }

    public interface IViewParent { }

    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        /// <summary>
        /// The attribute set is ignored, while Android's View reads id, visibility and the like
        /// from it; for inflated views AppRes sets those after construction instead.
        /// </summary>
        public View(Context context, IAttributeSet attrs) : this(context) { }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) { }

        public Context Context { get; }
        public int Id { get; set; }
        public virtual ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public float Alpha { get; set; } = 1;
        public Java.Lang.Object Tag { get; set; }
        public IViewParent Parent { get; internal set; }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public ScrollbarStyles ScrollBarStyle { get; set; }
        public StatusBarVisibility SystemUiVisibility { get; set; }

        public event EventHandler Click;
#pragma warning disable CS0067 // no finger touches the console device
        public event EventHandler<TouchEventArgs> Touch;
#pragma warning restore CS0067

        // the device's tap: what a finger on the view does
        internal virtual void Tap() => Click?.Invoke(this, EventArgs.Empty);

        internal virtual View Find(int id) => Id == id ? this : null;

        public View FindViewById(int id) => Find(id);
        public T FindViewById<T>(int id) where T : View => (T)Find(id);
        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);
        public void BringToFront() { }
        public bool RequestFocusFromTouch() => true;
        public void ScrollTo(int x, int y) { }
        public virtual void SetBackgroundColor(Color color) { }
        public void SetPadding(int left, int top, int right, int bottom) { }
        protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt) { }

        /// <summary>
        /// No frames run and Duration is ignored: AnimationEnd is simply raised on the next posted
        /// turn.
        /// </summary>
        public void StartAnimation(Animation animation) => Host.Post(() => animation.End());

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }
    }

    public abstract class ViewGroup : View, IViewParent
    {
        internal readonly List<View> Children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }
        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ChildCount => Children.Count;

        public void AddView(View child)
        {
            // Android throws IllegalStateException when the child already has a parent; here the
            // child is added anyway and its Parent is overwritten.
            if (child.LayoutParameters == null) child.LayoutParameters = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            child.Parent = this;
            Children.Add(child);
        }

        public View GetChildAt(int index) => index >= 0 && index < Children.Count ? Children[index] : null;
        public int IndexOfChild(View child) => Children.IndexOf(child);
        public void RemoveViewAt(int index) { Children[index].Parent = null; Children.RemoveAt(index); }
        public void RequestDisallowInterceptTouchEvent(bool disallow) { }

        internal override View Find(int id) => base.Find(id) ?? Children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public void SetMargins(int left, int top, int right, int bottom) { }
        }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
        /// <summary>
        /// Always 0 here, whereas Android returns a bit mask of the fields that changed, and copies
        /// only width and height from all the fields.
        /// </summary>
        public int CopyFrom(WindowManagerLayoutParams o) { Width = o.Width; Height = o.Height; return 0; }
    }

    public class Window : Java.Lang.Object
    {
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
        /// <summary>
        /// A bare View with no Context and no children, unlike Android's decor view, which holds
        /// the window's content.
        /// </summary>
        public View DecorView { get; } = new View(null);
        public void AddFlags(WindowManagerFlags flags) { }
        public void ClearFlags(WindowManagerFlags flags) { }
        public void SetSoftInputMode(SoftInput mode) { }
        public void SetStatusBarColor(Color color) { }
    }

    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, int titleRes);
    }

    public interface IMenuItem
    {
        int ItemId { get; }
    }

    internal sealed class Menu : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItem> Items = new List<MenuItem>();

        public IMenuItem Add(int groupId, int itemId, int order, int titleRes)
        {
            // An unknown title resource becomes "#" and the id here, where Android throws
            // Resources.NotFoundException.
            var item = new MenuItem { ItemId = itemId, Order = order, Title = AppRes.String(AppRes.Name("String", titleRes) ?? "") ?? "#" + titleRes };
            Items.Add(item);
            Items.Sort((a, b) => a.Order.CompareTo(b.Order));
            return item;
        }
    }

    internal sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        public int ItemId { get; internal set; }
        internal int Order;
        internal string Title;
    }

    public class LayoutInflater : Java.Lang.Object
    {
        Context _context;

        public static LayoutInflater From(Context context) => new LayoutInflater { _context = context };

        public View Inflate(int resource, ViewGroup root)
        {
            var v = AppRes.Inflate(_context, resource);
            if (root == null) return v;
            root.AddView(v);
            return root;
        }
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        float _x, _y;

        internal MotionEvent(MotionEventActions action, float x, float y) { Action = action; _x = x; _y = y; }
        public MotionEventActions Action { get; }
        public float GetX() => _x;
        public float GetY() => _y;
    }

    public class GestureDetector : Java.Lang.Object
    {
        public GestureDetector(Context context, IOnGestureListener listener) { }

        // no finger moves on the console device, so no gesture is ever detected
        public bool OnTouchEvent(MotionEvent ev) => false;

        public interface IOnGestureListener
        {
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
        }
    }

    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View _view;
        float? _alpha;

        internal ViewPropertyAnimator(View view) { _view = view; }
        public ViewPropertyAnimator Alpha(float value) { _alpha = value; return this; }
        public ViewPropertyAnimator SetDuration(long duration) => this;
        /// <summary>
        /// Only alpha is applied, at once on the next posted turn; on Android the animation also
        /// starts on its own without Start.
        /// </summary>
        public void Start() => Host.Post(() => { if (_alpha.HasValue) _view.Alpha = _alpha.Value; });
    }
}

namespace Android.Views.Animations
{
    public interface IInterpolator { }

    public class LinearInterpolator : Java.Lang.Object, IInterpolator { }

    public abstract class Animation : Java.Lang.Object
    {
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;
        public long Duration { get; set; }
        public bool FillAfter { get; set; }
        public IInterpolator Interpolator { get; set; }

        internal void End() => AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));

        public class AnimationEndEventArgs : EventArgs
        {
            public AnimationEndEventArgs(Animation animation) { Animation = animation; }
            public Animation Animation { get; }
        }
    }

    public class AlphaAnimation : Animation
    {
        /// <summary>
        /// Both alphas are ignored, so the view's Alpha is never changed, even with FillAfter.
        /// </summary>
        public AlphaAnimation(float fromAlpha, float toAlpha) { }
    }
}
