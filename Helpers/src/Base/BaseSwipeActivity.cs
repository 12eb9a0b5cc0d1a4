/*
 * Activity base that turns horizontal flings into OnSwipeLeft and OnSwipeRight events. Touches
 * that reach the activity go to a GestureDetector built in OnCreate. Its listener measures each
 * fling and calls back into the private SwipeLeft or SwipeRight raisers. ActivityListener lets a
 * view forward its own touches to the same detector.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Global.Android.Contracts;
using Orientation = Android.Widget.Orientation;

namespace Global.Android.Base
{
    [Activity]
    public abstract class BaseSwipeActivity : BaseSuperActivity
    {
        protected GestureDetector gestureScanner;
        private MyGestureListener gestureListener;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            gestureListener = new MyGestureListener(this);
            // Needs base.OnCreate to have run first so that ApplicationContext is set.
            gestureScanner = new GestureDetector(ApplicationContext, gestureListener);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            gestureListener = null;
            gestureScanner = null;
        }

        /// <summary>
        /// Android only calls an activity's OnTouchEvent for touches that no view consumed, so
        /// attach this to a view with gestureScanner to get swipes over that view too.
        /// </summary>
        public sealed class ActivityListener : Java.Lang.Object, View.IOnTouchListener
        {
            private GestureDetector gestures;

            public ActivityListener(GestureDetector g)
            {
                gestures = g;
            }

            public bool OnTouch(View v, MotionEvent e)
            {
                return gestures.OnTouchEvent(e);
            }
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Returns the detector's result, which marks the event consumed when it recognised a
            // gesture.
            return gestureScanner.OnTouchEvent(e);
        }

        public event EventHandler OnSwipeLeft;
        public event EventHandler OnSwipeRight;

        private void SwipeLeft()
        {
            if (OnSwipeLeft != null)
            {
                OnSwipeLeft(this, new EventArgs());
            }
        }

        private void SwipeRight()
        {
            if (OnSwipeRight != null)
            {
                OnSwipeRight(this, new EventArgs());
            }
        }

        private class MyGestureListener : GestureDetector.SimpleOnGestureListener
        {
            private const int SWIPE_MAX_OFF_PATH = 250;
            private const int SWIPE_MIN_DISTANCE = 120;
            private const int SWIPE_THRESHOLD_VELOCITY = 200;
            private BaseSwipeActivity activity;

            public MyGestureListener(BaseSwipeActivity a)
            {
                activity = a;
            }

            /// <summary>
            /// Example: a fling from x=400,y=300 to x=250,y=330 with velocityX=-900 has a vertical
            /// drift of 30, which is within 250, a leftward distance of 150, which is over 120, and
            /// a speed of 900, which is over 200, so SwipeLeft fires. A drift of 260 rejects the
            /// fling whatever its horizontal motion.
            /// </summary>
            public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
            {
                try
                {
                    if (Math.Abs(e1.GetY() - e2.GetY()) > SWIPE_MAX_OFF_PATH)
                        return false;
                    // right to left swipe
                    if (e1.GetX() - e2.GetX() > SWIPE_MIN_DISTANCE && Math.Abs(velocityX) > SWIPE_THRESHOLD_VELOCITY)
                    {
                        activity.SwipeLeft();
                    }
                    else if (e2.GetX() - e1.GetX() > SWIPE_MIN_DISTANCE && Math.Abs(velocityX) > SWIPE_THRESHOLD_VELOCITY)
                    {
                        activity.SwipeRight();
                    }

                }
                catch
                {
                }
                // Always returns false, so the fling is never reported as consumed, even when a
                // swipe event was raised.
                return false;
            }
        }
    }
}
