/*
 * A horizontal stack layout that reports taps and, on Android, swipes in four directions as
 * events. A pan's Started status arms IsSwipe. The first Running update then chooses horizontal or
 * vertical by comparing the total offsets, raises one swipe event and disarms the flag. The tap
 * handler reads the same flag to decide whether a tap counts, then clears it.
 */
using System;
using Xamarin.Forms;

namespace ZenleFen.Views
{
    public class SwipeGestureView : StackLayout
    {
        public event EventHandler Tapped;
        protected void OnTapped(EventArgs e)
        {
            Tapped?.Invoke(this, e);
        }

        public event EventHandler SwipeUP;
        public void OnSwipeUP(EventArgs e)
        {
            SwipeUP?.Invoke(this, e);
        }

        public event EventHandler SwipeDown;
        public void OnSwipeDown(EventArgs e)
        {
            SwipeDown?.Invoke(this, e);
        }

        public event EventHandler SwipeRight;
        public void OnSwipeRight(EventArgs e)
        {
            SwipeRight?.Invoke(this, e);
        }

        public event EventHandler SwipeLeft;
        public void OnSwipeLeft(EventArgs e)
        {
            SwipeLeft?.Invoke(this, e);
        }

        private double _gestureX { get; set; }
        private double _gestureY { get; set; }
        /// <summary>
        /// Shared by both handlers: set by a pan's Started status, and cleared once a swipe fires
        /// or a tap is handled.
        /// </summary>
        private bool IsSwipe { get; set; }

        public SwipeGestureView()
        {
            this.Orientation = StackOrientation.Horizontal;
            if(Device.RuntimePlatform == "Android")
            {
                var panGesture = new PanGestureRecognizer();
                panGesture.PanUpdated += PanGesture_PanUpdated;
                this.GestureRecognizers.Add(panGesture);
            }

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += TapGesture_Tapped;
            this.GestureRecognizers.Add(tapGesture);
        }

        private void TapGesture_Tapped(object sender, EventArgs e)
        {
            try
            {
                // A tap is dropped only while a pan has started but not yet produced a swipe, that
                // is, while the flag is still armed. The flag is then cleared, so the next tap
                // fires normally.
                if (!IsSwipe)
                    this.OnTapped(null);

                this.IsSwipe = false;
            }
            catch (Exception)
            {
            }
        }

        private void PanGesture_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            try
            {
                if (e.StatusType == GestureStatus.Running)
                {
                    this._gestureX = e.TotalX;
                    this._gestureY = e.TotalY;
                    // Horizontal wins only when |X| > |Y| strictly. A tie such as X 20, Y 20 goes
                    // to the vertical branch, where Y 20 raises SwipeDown.
                    if (Math.Abs(_gestureX) > Math.Abs(_gestureY) && this.IsSwipe)
                    {
                        if (_gestureX > 0)
                        {
                            this.OnSwipeRight(null);
                            this.IsSwipe = false;
                        }
                        else if (_gestureX < 0)
                        {
                            this.OnSwipeLeft(null);
                            this.IsSwipe = false;
                        }
                    }
                    else if (this.IsSwipe)
                    {
                        // Negative Y means upward because screen Y grows downward, so TotalY -30
                        // raises SwipeUP. X and Y both 0 raise nothing and keep the flag armed.
                        if (_gestureY < 0)
                        {
                            this.OnSwipeUP(null);
                            this.IsSwipe = false;
                        }
                        else if (_gestureY > 0)
                        {
                            this.OnSwipeDown(null);
                            this.IsSwipe = false;
                        }
                    }
                }
                else
                {
                    // Only Started re-arms the flag. Completed and Canceled leave it as the last
                    // Running update set it, and the tap handler then sees that value.
                    if (e.StatusType == GestureStatus.Started)
                        this.IsSwipe = true;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
