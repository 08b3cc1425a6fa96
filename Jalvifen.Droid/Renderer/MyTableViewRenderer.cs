/*
 * Renders NoScrollTableView on Android by filtering its touches so that dragging never scrolls the
 * list. A press records the item under the finger and moves are swallowed. A release only reaches
 * the list when it lands on that same item.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Jalvifen.Controls.NoScrollTableView), typeof(Jalvifen.Droid.Renderer.MyTableViewRenderer))]

namespace Jalvifen.Droid.Renderer
{
    public class MyTableViewRenderer : TableViewRenderer
    {

        #region Fields 

        /// <summary>
        /// Index of the item under the finger at the last Down, checked again on Up.
        /// </summary>
        private int _mPosition;

        #endregion

        public MyTableViewRenderer(Context context) : base(context)
        {
        }
        public override bool DispatchTouchEvent(MotionEvent e)
        {

            if (e.ActionMasked == MotionEventActions.Down)
            {
                _mPosition = Control.PointToPosition((int)e.GetX(), (int)e.GetY());
                return base.DispatchTouchEvent(e);

            }
            if (e.ActionMasked == MotionEventActions.Move)
            {
                // Every Move is consumed without reaching the list, so it never scrolls.
                return true;

            }
            if (e.ActionMasked == MotionEventActions.Up)
            {

                if (Control.PointToPosition((int)e.GetX(), (int)e.GetY()) == _mPosition)
                {

                    // The release is on the pressed item, so it passes through and counts as a
                    // tap.
                    return base.DispatchTouchEvent(e);

                }
                else
                {
                    // The release is on another item, so the pressed look is cleared and redrawn,
                    // and the event is consumed so no click fires.
                    Pressed = false;
                    Invalidate();
                    return true;
                }
            }
            return base.DispatchTouchEvent(e);
        }

    }
}
