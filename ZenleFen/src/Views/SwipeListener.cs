/*
 * Attaches a separate pan recognizer to a given view. When the pan completes, it calls the
 * callback's onLeftSwipe if the last recorded movement was mostly leftward.
 */
using System;
using Xamarin.Forms;

namespace ZenleFen.Views
{
    [Utils.ExcludeFromCodeCoverage]
    public class SwipeListener : PanGestureRecognizer
    {
        ISwipeCallBack mISwipeCallback;

        /// <summary>
        /// Totals from the last Running update, kept across pans. They are not reset on completion,
        /// so a Completed with no preceding Running reuses the previous pan's values.
        /// </summary>
        double translatedX = 0;
        double translatedY = 0;

        public SwipeListener(View view, ISwipeCallBack iSwipeCallBack)
        {
            mISwipeCallback = iSwipeCallBack;
            var gesture = new PanGestureRecognizer();
            gesture.PanUpdated += OnPanUpdated;
            view.GestureRecognizers.Add(gesture);
        }

        /// <summary>
        /// This is for Pan updation mthod is called every time.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {

            View view = (View)sender;

            switch (e.StatusType)
            {
                case GestureStatus.Running:
                    try
                    {
                        translatedX = e.TotalX;
                        translatedY = e.TotalY;
                    }
                    catch (Exception)
                    {
                    }
                    break;

                case GestureStatus.Completed:
                    // Example: X -80, Y 20 calls onLeftSwipe. X -20, Y 40 does not, and neither
                    // does any positive X, so rightward pans give no callback.
                    if (translatedX < 0 && Math.Abs(translatedX) > Math.Abs(translatedY)) // Right to Left
                    {
                        mISwipeCallback.onLeftSwipe(view);
                    }
                    break;
            }
        }
    }
}
