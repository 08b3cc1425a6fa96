// Stand-in for Android.Views, Android.Widget and Android.Support.V4.Widget: views keep their
// state and bounds; touch events are dispatched to the view (and child) under the point and
// raise View.Touch.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
    public interface IViewParent { }

    public partial class View : Java.Lang.Object
    {
        readonly SynchronizationContext looper = SynchronizationContext.Current;
        Bitmap drawingCache;

        public View(Context context) { Context = context; }

        public Context Context { get; }
        public IViewParent Parent { get; internal set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool Pressed { get; set; }
        public bool VerticalScrollBarEnabled { get; set; } = true;
        public StatusBarVisibility SystemUiVisibility { get; set; }

        public event EventHandler<TouchEventArgs> Touch;

        public void Layout(int l, int t, int r, int b) { Left = l; Top = t; Width = r - l; Height = b - t; }

        public void Invalidate() => drawingCache = null;

        // Runs the action on the main loop this view was made on.
        public bool Post(Action action)
        {
            // When no SynchronizationContext was captured at construction, the action runs at once
            // on the caller's thread, before Post returns; Android always queues it for the UI
            // thread.
            if (looper != null) looper.Post(_ => action(), null);
            else action();
            return true;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (Touch == null) return false;
            var args = new TouchEventArgs(true, e);
            Touch(this, args);
            return args.Handled;
        }

        // What the view draws; an ImageView draws its bitmap.
        internal virtual Bitmap Draw() => null;

        public void BuildDrawingCache(bool autoScale) => drawingCache = Draw();

        public Bitmap GetDrawingCache(bool autoScale) => drawingCache ?? (drawingCache = Draw());

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }
    }

    public partial class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => children[index];

        public void AddView(View child)
        {
            children.Add(child);
            child.Parent = this;
        }

        // The topmost child under the point gets the event first, in its own coordinates.
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // Each event is hit-tested on its own, so a Move or Up goes to whichever child lies
            // under it, whereas Android sends the rest of a gesture to the child that handled its
            // Down.
            for (int i = children.Count - 1; i >= 0; i--)
            {
                var c = children[i];
                if (e.GetX() < c.Left || e.GetX() >= c.Left + c.Width || e.GetY() < c.Top || e.GetY() >= c.Top + c.Height) continue;
                e.OffsetLocation(-c.Left, -c.Top);
                bool handled = c.DispatchTouchEvent(e);
                e.OffsetLocation(c.Left, c.Top);
                if (handled) return true;
            }
            return base.DispatchTouchEvent(e);
        }
    }

    public class Window : Java.Lang.Object
    {
        internal Window(Context context) { DecorView = new ViewGroup(context); }

        public View DecorView { get; }
        public WindowManagerFlags Flags { get; private set; }
        public Color StatusBarColor { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
        public void SetStatusBarColor(Color color) => StatusBarColor = color;
    }

    [Flags]
    public enum WindowManagerFlags { TranslucentStatus = 0x04000000, DrawsSystemBarBackgrounds = unchecked((int)0x80000000) }

    [Flags]
    public enum SystemUiFlags { LightStatusBar = 0x2000 }

    [Flags]
    public enum StatusBarVisibility { Visible = 0 }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2 }

    public class MotionEvent : Java.Lang.Object
    {
        float x, y;

        MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action; this.x = x; this.y = y; RawX = x; RawY = y;
        }

        // A touch at (x, y) on the screen.
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
            => new MotionEvent(action, x, y);

        public MotionEventActions Action { get; }
        public MotionEventActions ActionMasked => (MotionEventActions)((int)Action & 0xff);
        public float RawX { get; }
        public float RawY { get; }
        public float GetX() => x;
        public float GetY() => y;
        public void OffsetLocation(float deltaX, float deltaY) { x += deltaX; y += deltaY; }
    }
}

namespace Android.Widget
{
    public partial class ListView : Android.Views.ViewGroup
    {
        public const int InvalidPosition = -1;

        public ListView(Context context) : base(context) { }

        // The row whose bounds hold the point, or InvalidPosition.
        public int PointToPosition(int x, int y)
        {
            // The value returned is the child's index, not an adapter position as on Android,
            // which adds the first visible position to it.
            for (int i = 0; i < ChildCount; i++)
            {
                var c = GetChildAt(i);
                if (x >= c.Left && x < c.Left + c.Width && y >= c.Top && y < c.Top + c.Height) return i;
            }
            return InvalidPosition;
        }
    }

    public partial class ImageView : Android.Views.View
    {
        Bitmap bitmap;

        public ImageView(Context context) : base(context) { }

        public void SetImageBitmap(Bitmap bm) { bitmap = bm; Invalidate(); }

        internal override Bitmap Draw() => bitmap;
    }
}

namespace Android.Support.V4.Widget
{
    public class SwipeRefreshLayout : Android.Views.ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context) { }
        public bool Refreshing { get; set; }
    }
}
