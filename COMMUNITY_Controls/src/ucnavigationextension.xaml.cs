/*
 * Turns three bound text values (a navigation-in-progress flag, an "x,y" direction pair and an
 * in-details flag) into counters that only go up and announce each change through PropertyChanged.
 * NavigationDirection_Updated maps the pair to a direction code and, only when the code changes,
 * adds one to NavigationChanged and to the matching single-direction counter.
 * IsInGameDetails_Updated and a one-shot timer started at load both end in
 * IncrementEnteredExitedGameDetails, which counts an entry or an exit from the flag's text. The
 * UserControlLoaded flag and the timer's handler are set on Loaded and cleared on Unloaded, so
 * update events only count between the two.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;

namespace COMMUNITY_Controls
{

    public partial class UCNavigationExtension : UserControl, INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no subscribers the null-conditional call does nothing, so the counters still change
        /// even when nothing listens.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        /// <summary>
        /// These three properties are registered by name only; the handlers below read the values
        /// from the tb text elements, not from these properties.
        /// </summary>
        public static readonly DependencyProperty ucNavigationInProgressProperty = DependencyProperty.Register("ucNavigationInProgress", typeof(bool), typeof(UCNavigationExtension));
        public static readonly DependencyProperty ucNavigationDirectionProperty = DependencyProperty.Register("ucNavigationDirection", typeof(string), typeof(UCNavigationExtension));
        public static readonly DependencyProperty ucIsInGameDetailsProperty = DependencyProperty.Register("ucIsInGameDetails", typeof(bool), typeof(UCNavigationExtension));
        
        /// <summary>
        /// C means centre; other codes are U, D, L, R and the diagonals UL, UR, DL, DR.
        /// </summary>
        private string _UserNavigationDirection = "C";
        /// <summary>
        /// Used only to put off counting an entry at load by one tick; its 1 ms interval is set in
        /// UserControl_Loaded.
        /// </summary>
        readonly DispatcherTimer EnterExitGameDetailsTIMER = new DispatcherTimer();

        public UCNavigationExtension()
        {
            
            InitializeComponent();         

        }

        /// <summary>
        /// NavigationDirection_Updated compares each newly worked-out code with this value to
        /// decide whether anything is counted, so it holds the last code seen, not the raw pair.
        /// </summary>
        public string UserNavigationDirection
        {
            get { return _UserNavigationDirection; }
            set
            {
                if (_UserNavigationDirection != value)
                {
                    _UserNavigationDirection = value;
                    NotifyPropertyChanged("UserNavigationDirection");
                }
            }
        }

        private int _NavigationChanged;
        /// <summary>
        /// Counts every change of direction code, diagonals and returns to C included, while the
        /// per-direction counters below count only C, U, D, L and R.
        /// </summary>
        public int NavigationChanged
        {
            get { return _NavigationChanged; }
            set
            {
                if (_NavigationChanged != value)
                {
                    _NavigationChanged = value;
                    NotifyPropertyChanged("NavigationChanged");
                }
            }
        }

        private int _NavigationCenter;
        /// <summary>
        /// Counts returns to C, whether from the stick coming back to "0,0" or from navigation no
        /// longer being in progress.
        /// </summary>
        public int NavigationCenter
        {
            get { return _NavigationCenter; }
            set
            {
                if (_NavigationCenter != value)
                {
                    _NavigationCenter = value;
                    NotifyPropertyChanged("NavigationCenter");
                }
            }
        }

        private int _NavigationUp;
        public int NavigationUp
        {
            get { return _NavigationUp; }
            set
            {
                if (_NavigationUp != value)
                {
                    _NavigationUp = value;
                    NotifyPropertyChanged("NavigationUp");
                }
            }
        }

        private int _NavigationDown;
        public int NavigationDown
        {
            get { return _NavigationDown; }
            set
            {
                if (_NavigationDown != value)
                {
                    _NavigationDown = value;
                    NotifyPropertyChanged("NavigationDown");
                }
            }
        }

        private int _NavigationLeft;
        public int NavigationLeft
        {
            get { return _NavigationLeft; }
            set
            {
                if (_NavigationLeft != value)
                {
                    _NavigationLeft = value;
                    NotifyPropertyChanged("NavigationLeft");
                }
            }
        }

        private int _NavigationRight;
        public int NavigationRight
        {
            get { return _NavigationRight; }
            set
            {
                if (_NavigationRight != value)
                {
                    _NavigationRight = value;
                    NotifyPropertyChanged("NavigationRight");
                }
            }
        }

        private int _EnteredGameDetails;
        /// <summary>
        /// UserControl_Loaded also reads this: once it is above 0, a later load does not start the
        /// timer, so an entry already counted is not counted again at load.
        /// </summary>
        public int EnteredGameDetails
        {
            get { return _EnteredGameDetails; }
            set
            {
                if (_EnteredGameDetails != value)
                {
                    _EnteredGameDetails = value;
                    NotifyPropertyChanged("EnteredGameDetails");
                }
            }
        }

        private int _ExitedGameDetails;
        /// <summary>
        /// Raised for any non-empty flag text other than TRUE, so a value such as FALSE or any
        /// other word counts as an exit.
        /// </summary>
        public int ExitedGameDetails
        {
            get { return _ExitedGameDetails; }
            set
            {
                if (_ExitedGameDetails != value)
                {
                    _ExitedGameDetails = value;
                    NotifyPropertyChanged("ExitedGameDetails");
                }
            }
        }

        /// <summary>
        /// Guards against counting details-screen changes that arrive before loading or after
        /// unloading.
        /// </summary>
        bool UserControlLoaded;

        /// <summary>
        /// Sets the loaded flag first so that updates arriving during or after this handler are
        /// counted by IsInGameDetails_Updated.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            UserControlLoaded = true;

            // The handler is attached on every load and removed on unload, so repeated loads do
            // not stack handlers.
            EnterExitGameDetailsTIMER.Tick += EnterExitGameDetailsTIMER_Tick;
            // Stopping before the check means the timer runs after a load only when the condition
            // below holds this time.
            EnterExitGameDetailsTIMER.Stop();
            EnterExitGameDetailsTIMER.Interval = TimeSpan.FromMilliseconds(1);

            // If the control loads while the details screen is already open, the timer counts the
            // entry on the next tick because no update event will come.
            if (tbIsInGameDetails.Text.ToUpper() == "TRUE" && EnteredGameDetails == 0)
            {
                // The tick then calls IncrementEnteredExitedGameDetails, which raises
                // EnteredGameDetails from 0 to 1.
                EnterExitGameDetailsTIMER.Start();
            }

        }

        private void UserControl_UnLoaded(object sender, RoutedEventArgs e)
        {
            // With the handler gone, a tick that is still pending after unload calls no handler
            // and counts nothing.
            EnterExitGameDetailsTIMER.Tick -= EnterExitGameDetailsTIMER_Tick;
            UserControlLoaded = false;
        }

        /// <summary>
        /// Stops first so the entry is counted only once.
        /// </summary>
        private void EnterExitGameDetailsTIMER_Tick(object sender, EventArgs e)
        {
            EnterExitGameDetailsTIMER.Stop();
            IncrementEnteredExitedGameDetails();
        }

        private void NavigationDirection_Updated(object sender, DataTransferEventArgs e)
        {

            // Both values must be present; empty bindings are ignored instead of being read as
            // centre.
            if (string.IsNullOrEmpty(tbNavigationInProgress.Text) || string.IsNullOrEmpty(tbNavigationDirection.Text)) { 
                return;
            }

            // Stays C unless the pair below matches one of the known values, so when navigation is
            // not in progress the result is always C.
            string NavigationDirectionNew = "C";

            // When navigation is not in progress the direction falls back to C.
            if (tbNavigationInProgress.Text.ToUpper() == "TRUE")
            {

                string[] userNavigationDirectionSplit;
                // Expects "x,y" with each part -1, 0 or 1, e.g. "1,-1" gives DR and "0,0" stays C;
                // input with no comma throws when the second part is read.
                userNavigationDirectionSplit = tbNavigationDirection.Text.Split(',');

                // The first part is horizontal (-1 left, 1 right) and the second vertical (1 up,
                // -1 down); any other text, such as "0.5", matches no case and leaves C.
                switch (userNavigationDirectionSplit[0])
                {
                    case "0":
                        // "0,0" matches no inner case and keeps C; "0,1" gives U.
                        switch (userNavigationDirectionSplit[1])
                        {
                            case "-1":
                                NavigationDirectionNew = "D";
                                break;
                            case "1":
                                NavigationDirectionNew = "U";
                                break;

                        }
                        break;
                    case "-1":
                        switch (userNavigationDirectionSplit[1])
                        {
                            case "0":
                                NavigationDirectionNew = "L";
                                break;
                            case "-1":
                                NavigationDirectionNew = "DL";
                                break;
                            case "1":
                                NavigationDirectionNew = "UL";
                                break;
                        }
                        break;
                    case "1":
                        switch (userNavigationDirectionSplit[1])
                        {
                            case "0":
                                NavigationDirectionNew = "R";
                                break;
                            case "-1":
                                NavigationDirectionNew = "DR";
                                break;
                            case "1":
                                NavigationDirectionNew = "UR";
                                break;
                        }
                        break;

                }

            }

            // Counters move only when the direction changes, so a held stick counts once.
            if (NavigationDirectionNew != UserNavigationDirection)
            {

                // The new code is stored before any counter moves, so a listener on
                // NavigationChanged already reads the new direction; for example going from "1,0"
                // to "1,1" stores UR and adds only to NavigationChanged.
                UserNavigationDirection = NavigationDirectionNew;

                try
                {
                    // Integer addition is unchecked by default, so this catch applies only when
                    // overflow checking is on; it then resets the counter to 0.
                    NavigationChanged += 1;
                }
                catch
                {
                    NavigationChanged = 0;
                }

                // Diagonal codes raise NavigationChanged but no single direction counter.
                switch (UserNavigationDirection)
                {
                    case "C":
                        try
                        {
                            NavigationCenter += 1;
                        }
                        catch
                        {
                            NavigationCenter = 0;
                        }
                        break;
                    case "U":
                        try
                        {
                            NavigationUp += 1;
                        }
                        catch
                        {
                            NavigationUp = 0;
                        }
                        break;
                    case "D":
                        try
                        {
                            NavigationDown += 1;
                        }
                        catch
                        {
                            NavigationDown = 0;
                        }
                        break;
                    case "L":
                        try
                        {
                            NavigationLeft += 1;
                        }
                        catch
                        {
                            NavigationLeft = 0;
                        }
                        break;
                    case "R":
                        try
                        {
                            NavigationRight += 1;
                        }
                        catch
                        {
                            NavigationRight = 0;
                        }
                        break;
                }

            }

        }

        /// <summary>
        /// Unlike direction changes, these updates are not compared with the previous value before
        /// counting.
        /// </summary>
        private void IsInGameDetails_Updated(object sender, DataTransferEventArgs e)
        {

            // Updates arriving before loading or with empty text are dropped; an entry that is
            // already open is handled by the load timer.
            if (string.IsNullOrEmpty(tbIsInGameDetails.Text) || !UserControlLoaded) {
                return;
            }

            // Each non-empty update counts, e.g. two TRUE updates in a row add 2 to
            // EnteredGameDetails.
            IncrementEnteredExitedGameDetails();

        }

        /// <summary>
        /// Shared by the load timer and the update handler, so an entry is counted the same way
        /// whichever path reaches it.
        /// </summary>
        private void IncrementEnteredExitedGameDetails()
        {
            // Any value other than TRUE, ignoring case, counts as an exit.
            if (tbIsInGameDetails.Text.ToUpper() == "TRUE")
            {
                // Uses the same reset-to-0 rule as the navigation counters.
                try
                {
                    EnteredGameDetails += 1;
                }
                catch
                {
                    EnteredGameDetails = 0;
                }

            }
            else
            {

                try
                {
                    ExitedGameDetails += 1;
                }
                catch
                {
                    ExitedGameDetails = 0;
                }

            }
        }

    }
}
