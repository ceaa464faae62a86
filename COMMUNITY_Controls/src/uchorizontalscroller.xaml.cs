/*
 * Scrolls a line of text sideways by animating the X of TextToScrollPosition. A 20 ms timer
 * compares the text, both widths and the scroll settings with the copies it last applied. On any
 * difference, it rebuilds the animation from scratch. In always-scroll mode, the text runs from
 * the right edge until it is fully off the left, repeating forever. In too-wide-only mode, text
 * that fits stays still at 0, while wider text slides left until its end meets the right edge,
 * once per run. AnimText_Completed then forces a rebuild, which replays the begin delay.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace COMMUNITY_Controls
{
    public partial class UCHorizontalScroller : UserControl
    {

        readonly DispatcherTimer pollTimer = new DispatcherTimer();
        readonly DoubleAnimation animText = new DoubleAnimation();

        private string _Text = "";

        private double _Delay = 1;
        private double _ScrollBeginDelay = 6;

        private bool _ScrollAutoReverse;
        private bool _ScrollOnlyIfTextTooBig;

        /// <summary>
        /// Values as of the last rebuild. The tick compares them with the live ones, and
        /// AnimText_Completed sets _ActiveText to null to force a mismatch.
        /// </summary>
        private string _ActiveText = "";
        private bool _ActiveScrollAutoReverse;
        private bool _ActiveScrollOnlyIfTextTooBig;

        private double _ActiveDelay;
        private double _ActiveScrollBeginDelay;

        private double _ControlWidth;
        private double _TextWidth;

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(UCHorizontalScroller));

        public UCHorizontalScroller()
        {

            InitializeComponent();


            pollTimer.Tick += PollTimer_Tick;
            animText.Completed += AnimText_Completed;
            ResetText();

            // Changes are found only by polling: the setters merely store values, so a new setting
            // can take up to one interval to show.
            pollTimer.Interval = TimeSpan.FromMilliseconds(20);
            pollTimer.Start();
            // A removed control stops polling, so the timer lets go of it; it polls again when shown.
            Unloaded += (s, e) => pollTimer.Stop();
            Loaded += (s, e) => pollTimer.Start();

        }

        /// <summary>
        /// Too-wide-only mode shows the text at 0. Always-scroll mode parks it hidden at the right
        /// edge until an animation starts and the tick makes it visible.
        /// </summary>
        private void ResetText()
        {
            if (ScrollOnlyIfTextTooBig)
            {
                TextToScrollPosition.X = 0;
                TextToScroll.Visibility = Visibility.Visible;
            }
            else
            {
                TextToScrollPosition.X = ActualWidth;
                TextToScroll.Visibility = Visibility.Hidden;
            }
        }

        private void PollTimer_Tick(object sender, EventArgs e)
        {

            // Nothing runs until the XAML content has loaded, because the named elements are
            // needed.
            if (_contentLoaded)
            {
                if (_ActiveText != TextToScroll.Text || _ControlWidth != ActualWidth || _TextWidth != TextToScroll.ActualWidth || _ActiveScrollAutoReverse != ScrollAutoReverse || _ActiveScrollOnlyIfTextTooBig != ScrollOnlyIfTextTooBig || _ActiveScrollBeginDelay != ScrollBeginDelay || _ActiveDelay != Delay)
                {

                    // A text width of 0 (empty or not yet measured) skips the rebuild without
                    // saving the active values, so each tick retries until a width exists.
                    if (TextToScroll.ActualWidth != 0)
                    {

                        double duration;
                        double totalDistance;
                        double startingPos;
                        double endingPos;
                        bool TextIsTooWide = false;

                        // Only a text or mode change repositions the text; a width or timing
                        // change keeps the current base position.
                        if (_ActiveScrollOnlyIfTextTooBig != ScrollOnlyIfTextTooBig || _ActiveText != TextToScroll.Text)
                        {
                            ResetText();
                        }

                        if (ScrollOnlyIfTextTooBig)
                        {

                            startingPos = 0;
                            endingPos = 0;

                            if (TextToScroll.ActualWidth > ActualWidth)
                            {
                                endingPos = ActualWidth - TextToScroll.ActualWidth;
                                TextIsTooWide = true;
                            }

                        }
                        else
                        {

                            startingPos = ActualWidth;
                            endingPos = (TextToScroll.ActualWidth * -1);

                        }

                        totalDistance = (startingPos - endingPos);
                        // Delay is seconds per 200 px. With Delay 1, a width of 400 and text 600
                        // wide, always-scroll mode covers 400 to -600, that is 1000 px in 5 s.
                        // Too-wide-only mode covers 0 to -200, that is 200 px in 1 s.
                        duration = (Delay * (5 * (totalDistance / 1000)));

                        // Removes any running animation so the text drops back to its base X
                        // before a new one starts.
                        TextToScrollPosition.BeginAnimation(TranslateTransform.XProperty, null);
                        // True unless in too-wide-only mode with text that fits, in which case no
                        // animation is started.
                        if (!ScrollOnlyIfTextTooBig || (ScrollOnlyIfTextTooBig && TextIsTooWide != false))
                        {
                            animText.From = startingPos;
                            animText.To = endingPos;
                            animText.BeginTime = TimeSpan.FromSeconds(ScrollBeginDelay);
                            animText.Duration = TimeSpan.FromSeconds(duration);
                            animText.AutoReverse = ScrollAutoReverse;
                            // Too-wide-only mode runs once, so Completed replays the begin delay.
                            animText.RepeatBehavior = ScrollOnlyIfTextTooBig ? new RepeatBehavior(1) : RepeatBehavior.Forever;
                            TextToScrollPosition.BeginAnimation(TranslateTransform.XProperty, animText);
                            if (TextToScroll.Visibility != Visibility.Visible)
                            {
                                TextToScroll.Visibility = Visibility.Visible;
                            }
                        }

                        // Saved only after a successful rebuild, so the next tick sees no change
                        // until something moves.
                        _ActiveText = TextToScroll.Text;
                        _ActiveScrollAutoReverse = ScrollAutoReverse;
                        _ActiveScrollOnlyIfTextTooBig = ScrollOnlyIfTextTooBig;
                        _ControlWidth = ActualWidth;
                        _TextWidth = TextToScroll.ActualWidth;
                        _ActiveDelay = Delay;
                        _ActiveScrollBeginDelay = ScrollBeginDelay;

                    }

                }

            }

        }

        /// <summary>
        /// Stops the animation and resets the position at once. The next tick then sees the new
        /// text and starts a fresh scroll.
        /// </summary>
        private void ScrollText_Updated(object sender, DataTransferEventArgs e)
        {
            TextToScrollPosition.BeginAnimation(TranslateTransform.XProperty, null);
            ResetText();
        }

        private void AnimText_Completed(object sender, EventArgs e)
        {
            // Only the too-wide-only run ends, since the other mode repeats forever. The null
            // never equals the live text, so the next tick rebuilds and waits ScrollBeginDelay
            // again.
            _ActiveText = null;
        }

        public string Text
        {
            // Returns the field, not the registered TextProperty value; what scrolls is
            // TextToScroll.Text.
            get { return _Text; }
            set
            {
                if (_Text != value)
                {
                    _Text = value;
                    this.SetValue(TextProperty, value);
                }
            }
        }

        public double Delay
        {
            get { return _Delay; }
            set
            {
                if (_Delay != value)
                {
                    _Delay = value;
                }
            }
        }

        public double ScrollBeginDelay
        {
            get { return _ScrollBeginDelay; }
            set
            {
                if (_ScrollBeginDelay != value)
                {
                    _ScrollBeginDelay = value;
                }
            }
        }

        public bool ScrollAutoReverse
        {
            get { return _ScrollAutoReverse; }
            set
            {
                if (_ScrollAutoReverse != value)
                {
                    _ScrollAutoReverse = value;
                }
            }
        }
        public bool ScrollOnlyIfTextTooBig
        {
            get { return _ScrollOnlyIfTextTooBig; }
            set
            {
                if (_ScrollOnlyIfTextTooBig != value)
                {
                    _ScrollOnlyIfTextTooBig = value;
                }
            }
        }

    }
}
