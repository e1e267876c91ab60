/*
 * A borderless window with no taskbar entry that slides up from the bottom of its screen's working
 * area by animating Top. It stays up while the mouse is over it or the pause timer runs, then
 * slides down and hides. A four-value state drives everything: each change runs OnStateChanged,
 * storyboard completion moves Showing to Shown and Hiding to Hidden, and a timer tick starts
 * Hiding. The timer, the animation and the handlers are all created in Loaded, so state changes
 * made before that do nothing.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Size = System.Windows.Size;
using Timer = System.Threading.Timer;
using System.Windows;
using System.Windows.Forms;
using Point = System.Drawing.Point;

namespace Galrilix.Network.Emails.Controls
{
    public class AutoHideWindow : Window, INotifyPropertyChanged
    {
        #region Private members

        /// <summary>
        /// Its interval follows HoverDelay; a tick starts hiding unless the mouse is over the
        /// window.
        /// </summary>
        private DispatcherTimer _pauseTimer = null;
        private object _syncRoot = new object();

        private Storyboard _storyboard;
        private DoubleAnimation _topAnimation;

        /// <summary>
        /// Recomputed by PositionWindow: fully below the working area when hidden, flush with its
        /// bottom edge when shown.
        /// </summary>
        private double _hiddenTop;
        private double _shownTop;

        private int _showSpeed = 1000;
        private int _hideSpeed = 1000;
        private int _hoverDelay = 1000;
        private int _rightMargin = 0;

        /// <summary>
        /// Kept in fields so OnStateChanged can remove the same delegate instances before attaching
        /// one again.
        /// </summary>
        private EventHandler _hideCompletedHandler;
        private EventHandler _showCompletedHandler;
        private AutoHideState _state;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="AutoHideWindow"/>
        /// </summary>
        public AutoHideWindow()
        {
            Loaded += OnWindowLoaded;
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            PositionWindow(false);
            // _storyboard is still null here, so OnStateChanged returns at once and only the field
            // changes (it starts as Showing, the enum's first value).
            State = AutoHideState.Hidden;

            _pauseTimer = new DispatcherTimer();
            _pauseTimer.Interval = TimeSpan.FromMilliseconds(_hoverDelay);
            _pauseTimer.Tick += OnPauseTimerTick;

            _topAnimation = new DoubleAnimation();
            Storyboard.SetTargetProperty(_topAnimation, new PropertyPath(Window.TopProperty));
            _storyboard = new Storyboard();
            _storyboard.Children.Add(_topAnimation);
            // With Stop, Top drops the animated value when the slide ends; the completion handlers
            // set a new state, whose handling gives Top an explicit value again.
            _storyboard.FillBehavior = FillBehavior.Stop;

            _hideCompletedHandler = OnHideCompleted;
            _showCompletedHandler = OnShowCompleted;
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// <see cref="Window.OnPropertyChanged"/> override. 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // This is the dependency-property hook, separate from the string overload that raises
            // PropertyChanged.
            if (e.Property.Name == "Top")
            {
                // During a slide up from hidden, the first step (old value _hiddenTop) is skipped
                // and every later step raises the window.
                if ((double)e.NewValue != (double)e.OldValue && (double)e.OldValue != _hiddenTop)
                {
                    BringToFront();
                }
            }
        }

        /// <summary>
        /// <see cref="Window.OnInitialized"/> override. 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInitialized(EventArgs e)
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;

            base.OnInitialized(e);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets/sets the slide-in time of the window. Default is 1 second.
        /// </summary>
        public int ShowSpeed
        {
            // Milliseconds for a full-height slide; CalculateDuration scales it, and it is read
            // when each slide starts.
            get
            {
                return _showSpeed;
            }
            set
            {
                _showSpeed = value;
                OnPropertyChanged("ShowSpeed");
            }

        }

        /// <summary>
        /// Gets/sets the slide-out time of the window. Default is 1 second.
        /// </summary>
        public int HideSpeed
        {
            get
            {
                return _hideSpeed;
            }
            set
            {
                _hideSpeed = value;
                OnPropertyChanged("HideSpeed");
            }

        }

        /// <summary>
        /// Gets/sets the pause time. Pause is the time the window is visible. Default is 1 second.
        /// </summary>
        public int HoverDelay
        {
            get
            {
                return _hoverDelay;
            }
            set
            {
                _hoverDelay = value;

                // Before Loaded there is no timer yet; OnWindowLoaded then reads _hoverDelay
                // itself.
                if (_pauseTimer != null)
                    _pauseTimer.Interval = TimeSpan.FromMilliseconds(_hoverDelay);

                OnPropertyChanged("HoverDelay");
            }
        }

        /// <summary>
        /// Gets/sets margin from right edge of the display. Default is 0.
        /// </summary>
        public int RightMargin
        {
            get
            {
                return _rightMargin;
            }
            set
            {
                // Takes effect at the next PositionWindow call.
                _rightMargin = value;
                OnPropertyChanged("RightMargin");
            }
        }

        #endregion

        #region Private properties

        private AutoHideState State
        {
            get
            {
                return _state;
            }
            set
            {
                // Assigning the current state again does not restart the animation or the timer.
                if (value != _state)
                {
                    _state = value;
                    OnStateChanged();
                }
            }
        }

        #endregion

        private void PositionWindow(bool shown)
        {
            var r = new System.Drawing.Rectangle((int)Left, (int)Top, (int)ActualWidth, (int)ActualHeight);
            // Uses the working area of the display that holds the window's current bounds. For
            // example, with an area whose bottom is 1040 and right edge is 1920, a 300x100 window
            // and a margin of 10 give Left 1610, hidden top 1040 and shown top 940.
            r = Screen.GetWorkingArea(r);

            Left = r.Right - ActualWidth - _rightMargin;
            _hiddenTop = r.Bottom;
            _shownTop = r.Bottom - ActualHeight;            

            if (shown)
                Top = _shownTop;
            else Top = _hiddenTop;
        }


        private void BringToFront()
        {
            // Toggling Topmost raises the window above others without leaving it pinned on top.
            Topmost = true;
            Topmost = false;
        }

        private void OnStateChanged()
        {
            if (_storyboard == null) return;
            // Halts any running slide and detaches both completion handlers, so an earlier
            // animation cannot finish into an outdated state.
            _storyboard.Stop(this);
            _storyboard.Completed -= _hideCompletedHandler;
            _storyboard.Completed -= _showCompletedHandler;
            if (_state != AutoHideState.Hidden)
            {
                BringToFront();
            }
            if (_state == AutoHideState.Shown)
            {
                PositionWindow(true);

                // If the mouse is already over the window, no countdown starts; leaving the window
                // starts it.
                if (!IsMouseOver)
                {
                    _pauseTimer.Stop();
                    _pauseTimer.Start();
                }
            }
            else if (_state == AutoHideState.Showing)
            {
                Visibility = Visibility.Visible;
                BringToFront();

                var speed = CalculateDuration(_showSpeed, _shownTop);
                // A zero duration skips the animation and recurses straight into Shown.
                if (speed < 1)
                {
                    State = AutoHideState.Shown;
                    return;
                }

                _topAnimation.To = _shownTop;
                _topAnimation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, speed));
                _storyboard.Completed += _showCompletedHandler;
                // Begin with isControllable true is what lets Stop(this) halt it later.
                _storyboard.Begin(this, true);
            }
            else if (_state == AutoHideState.Hiding)
            {
                var speed = CalculateDuration(_hideSpeed, _hiddenTop);
                if (speed < 1)
                {
                    State = AutoHideState.Hidden;
                    return;
                }

                _topAnimation.To = _hiddenTop;
                _topAnimation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, speed));
                _storyboard.Completed += _hideCompletedHandler;
                _storyboard.Begin(this, true);
            }
            else if (_state == AutoHideState.Hidden)
            {
                PositionWindow(false);
                Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// The time is proportional to the remaining distance over the window height. For example,
        /// speed 1000, height 100, Top 1000 and target 940 give 60/100 of 1000, that is 600 ms; a
        /// distance under height/speed rounds down to 0.
        /// </summary>
        private int CalculateDuration(int speed, double targetTop)
        {
            if (Top == targetTop)
            {
                return 0;
            }
            else
            {

                var ex = Math.Abs((Top - targetTop));
                var p = ex / ActualHeight;

                return (int)(speed * p);
            }
            
        }

        #region Event handlers

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(String propertyName)
        {
            var e = PropertyChanged;
            if (e != null)
            {
                e(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Occurs when window tranisiton completes.
        /// </summary>
        protected virtual void OnHideCompleted(object sender, EventArgs e)
        {
            State = AutoHideState.Hidden;
        }

        /// <summary>
        /// Occurs when window tranisiton completes.
        /// </summary>
        protected virtual void OnShowCompleted(object sender, EventArgs e)
        {
            State = AutoHideState.Shown;
        }

        /// <summary>
        /// Occurs when a <see cref="DispatcherTimer" /> elapses.
        /// </summary>
        private void OnPauseTimerTick(object sender, EventArgs e)
        {
            // While the mouse stays over the window, the timer keeps running and checks again on
            // each tick.
            if (!IsMouseOver)
            {
                _pauseTimer.Stop();
                State = AutoHideState.Hiding;
            }
        }

        /// <summary>
        /// <see cref="Window.OnMouseEnter"/> override.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            // Stopping the timer keeps a shown window up while hovered. Entering during Hiding or
            // while Hidden reverses the window into Showing, and entering during Showing changes
            // nothing.
            if (State == AutoHideState.Shown)
            {
                _pauseTimer.Stop();
            }
            else if (State == AutoHideState.Hidden || State == AutoHideState.Hiding)
            {
                State = AutoHideState.Showing;
            }
            base.OnMouseEnter(e);
        }
        /// <summary>
        /// <see cref="Window.OnMouseLeave"/> override.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            // Restarts the full delay, so hiding begins HoverDelay after the mouse leaves.
            if (State == AutoHideState.Shown)
            {
                _pauseTimer.Stop();
                _pauseTimer.Start();
            }
            base.OnMouseLeave(e);
        }

        #endregion

        public void RequestShow()
        {
            // A request while the window is shown restarts the countdown. A request during Showing
            // equals the current state and is ignored by the setter.
            if (State == AutoHideState.Shown)
            {
                _pauseTimer.Stop();
                _pauseTimer.Start();
            }
            else
            {
                State = AutoHideState.Showing;
            }
        }

        public void RequestHide()
        {
            // Goes directly to Hidden, with no slide-out animation.
            State = AutoHideState.Hidden;
        }


        private enum AutoHideState
        {
            Showing,
            Shown,
            Hiding,
            Hidden
        }
    }
}
