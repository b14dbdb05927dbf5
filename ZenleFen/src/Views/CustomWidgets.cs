/*
 * Three custom views (a label, a stack layout and an image) turn a tap into a Clicked event and,
 * on Android only, a mostly horizontal rightward pan into a SwipeRight event. All three share the
 * same pan logic. A Started status arms the IsSwipe flag, and each Running update compares the
 * pan's total X and Y offsets. The first horizontal-dominant update disarms the flag, so at most
 * one swipe is reported per pan. On other platforms only the tap recognizer is attached, so
 * SwipeRight is raised only if outside code calls OnSwipeRight.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    public class CustomLabel : Label
    {
        /// <summary>
        /// Plain property, not bindable; nothing in this class reads it.
        /// </summary>
        public double LineSpacing { get; set; }

        public event EventHandler Clicked;
        /// <summary>
        /// Raised from the tap recognizer with null event args, so handlers must not rely on e.
        /// </summary>
        protected void OnClick(EventArgs e)
        {
            if (Clicked != null)
                Clicked(this, e);
        }

        public event EventHandler SwipeRight;
        /// <summary>
        /// Public, so callers can also raise SwipeRight directly; the pan handler passes null args.
        /// </summary>
        public void OnSwipeRight(EventArgs e)
        {
            SwipeRight?.Invoke(this, e);
        }

        private double _gestureX { get; set; }
        private double _gestureY { get; set; }
        /// <summary>
        /// Armed by a pan's Started status and cleared by the first horizontal-dominant Running
        /// update. It starts false, so Running updates that arrive before any Started are ignored.
        /// </summary>
        private bool IsSwipe { get; set; }

        public CustomLabel()
        {
            if (Device.RuntimePlatform == "Android")
            {
                var panGesture = new PanGestureRecognizer();
                panGesture.PanUpdated += PanGesture_PanUpdated;
                this.GestureRecognizers.Add(panGesture);
            }

            // The tap recognizer is added on every platform, after the pan recognizer on Android.
            this.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    OnClick(null);
                })
            });

        }

        private void PanGesture_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            try
            {
                // TotalX and TotalY are cumulative from the start of the pan, not per update, so
                // the test below looks at the whole drag so far.
                if (e.StatusType == GestureStatus.Running)
                {
                    this._gestureX = e.TotalX;
                    this._gestureY = e.TotalY;
                    // Example: TotalX 40 and TotalY 10 with the flag armed passes. TotalX 10 and
                    // TotalY 40 does not, and it leaves the flag armed, so a drag that turns
                    // horizontal later can still count.
                    if (Math.Abs(_gestureX) > Math.Abs(_gestureY) && this.IsSwipe)
                    {
                        if (_gestureX > 0)
                        {
                            this.OnSwipeRight(null);
                            this.IsSwipe = false;
                        }
                        else if (_gestureX < 0)
                        {
                            // A leftward horizontal pan raises nothing but still disarms the flag.
                            // A drag that drifts back right in the same pan (TotalX -20, then 30)
                            // therefore gives no SwipeRight.
                            this.IsSwipe = false;
                        }
                    }
                }
                else
                {
                    // Completed and Canceled statuses leave the flag unchanged; only the next
                    // Started re-arms it.
                    if (e.StatusType == GestureStatus.Started)
                        this.IsSwipe = true;
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Same Clicked and Android-only SwipeRight handling as CustomLabel, on a StackLayout.
    /// </summary>
    public class CustomStacklayout : StackLayout
    {
        private double _gestureX { get; set; }
        private double _gestureY { get; set; }
        private bool IsSwipe { get; set; }

        public event EventHandler SwipeRight;
        public void OnSwipeRight(EventArgs e)
        {
            SwipeRight?.Invoke(this, e);
        }

        public event EventHandler Clicked;
        protected void OnClick(EventArgs e)
        {
            if (Clicked != null)
                Clicked(this, e);
        }

        public CustomStacklayout()
        {
            if (Device.RuntimePlatform == "Android")
            {
                var panGesture = new PanGestureRecognizer();
                panGesture.PanUpdated += PanGesture_PanUpdated;
                this.GestureRecognizers.Add(panGesture);
            }

            this.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    OnClick(null);
                })
            });
        }

        /// <summary>
        /// Exceptions thrown here, including those from SwipeRight handlers, are caught and
        /// dropped, so they do not leave the pan callback.
        /// </summary>
        private void PanGesture_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            try
            {
                if (e.StatusType == GestureStatus.Running)
                {
                    this._gestureX = e.TotalX;
                    this._gestureY = e.TotalY;
                    if (Math.Abs(_gestureX) > Math.Abs(_gestureY) && this.IsSwipe)
                    {
                        if (_gestureX > 0)
                        {
                            this.OnSwipeRight(null);
                            this.IsSwipe = false;
                        }
                        else if (_gestureX < 0)
                        {
                            this.IsSwipe = false;
                        }
                    }
                }
                else
                {
                    if (e.StatusType == GestureStatus.Started)
                        this.IsSwipe = true;
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Image variant with the same Clicked and SwipeRight behaviour as CustomLabel.
    /// </summary>
    public class CustomImage : Image
    {
        private double _gestureX { get; set; }
        private double _gestureY { get; set; }
        private bool IsSwipe { get; set; }
        
        public event EventHandler Clicked;
        protected void OnClick(EventArgs e)
        {
            if (Clicked != null)
                Clicked(this, e);

        }

        public event EventHandler SwipeRight;
        public void OnSwipeRight(EventArgs e)
        {
            SwipeRight?.Invoke(this, e);
        }

        public CustomImage()
        {
            if (Device.RuntimePlatform == "Android")
            {
                var panGesture = new PanGestureRecognizer();
                panGesture.PanUpdated += PanGesture_PanUpdated;
                this.GestureRecognizers.Add(panGesture);
            }

            this.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    OnClick(null);
                })
            });
        }

        private void PanGesture_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            try
            {
                if (e.StatusType == GestureStatus.Running)
                {
                    this._gestureX = e.TotalX;
                    this._gestureY = e.TotalY;
                    if (Math.Abs(_gestureX) > Math.Abs(_gestureY) && this.IsSwipe)
                    {
                        if (_gestureX > 0)
                        {
                            this.OnSwipeRight(null);
                            this.IsSwipe = false;
                        }
                        else if (_gestureX < 0)
                        {
                            this.IsSwipe = false;
                        }
                    }
                }
                else
                {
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
