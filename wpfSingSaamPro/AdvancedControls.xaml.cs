/*
 * Turns button presses on a playback panel into Commands values and raises them through myEvent,
 * and can also run a countdown. Each command is written into the CommandPassThrue dependency
 * property, whose change callback calls SetCommand to wrap it in MyCommandEventArgs and raise
 * myEvent. MM and SS hold minutes and seconds, which the arrow buttons or two text boxes set. When
 * the timer switch is on, Play and RandomPlay start two DispatcherTimers: a one-shot that sets
 * FailStop after MM:SS, and a one-second ticker that counts MM and SS down on screen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace wpf_Sing_Saam_Pro
{
    /// <summary>
    /// Interaction logic for AdvancedControls.xaml
    /// </summary>
    public partial class AdvancedControls : UserControl
    {
        /// <summary>
        /// The default is none. The callback runs only when the value actually changes, so setting
        /// the same command twice raises myEvent only once.
        /// </summary>
        public static readonly DependencyProperty CommandPassThrueProperty =
            DependencyProperty.Register("CommandPassThrue",
            typeof(Commands), typeof(AdvancedControls),
            new UIPropertyMetadata(Commands.none, OnCommandPassThrueChanged));

        /// <summary>
        /// The arrow buttons keep MM and SS between 0 and 60 inclusive and wrap at both ends. The
        /// seconds ticker also lowers them, so after a countdown they hold the time that is left.
        /// </summary>
        public int MM { get; set; }       
        public int SS { get; set; }
        public DispatcherTimer dispatcherTimer;
        public DispatcherTimer SECTimer;

        /// <summary>
        /// This stays false until btnEndtimer_Click sets it. Play and RandomPlay start the
        /// countdown only while it is true.
        /// </summary>
        private bool timeractive;

        public Commands CommandPassThrue
        {
            get { return (Commands)GetValue(CommandPassThrueProperty); }
            set { SetValue(CommandPassThrueProperty, value); }
        }

        /// <summary>
        /// Every change reaches SetCommand, including the reset to none that the buttons make
        /// first. Handlers therefore receive a none event before each real command.
        /// </summary>
        private static void OnCommandPassThrueChanged(DependencyObject d,
                DependencyPropertyChangedEventArgs e)
        {           
            (d as AdvancedControls).SetCommand((Commands)e.NewValue);
        }

        public event EventHandler myEvent;

        /// <summary>
        /// Raises myEvent with this control as the sender. With no subscribers, nothing happens.
        /// </summary>
        public virtual void onMyEvent(MyCommandEventArgs e)
        {
            if (myEvent != null)
            {
                myEvent(this, e);
            }
        }
        public void SetCommand(Commands command)
        {
            MyCommandEventArgs args = new MyCommandEventArgs();
            args.AdvancedControlCommand = command;

            this.onMyEvent(args);
        }
        public AdvancedControls()
        {
            this.InitializeComponent();
            this.MM = 0;
            this.SS = 0;
        }

           
        /// <summary>
        /// Wraps from 60 to 0: MM 59 goes to 60, then the next press gives 0. Writing the box fires
        /// txtMM_TextChanged, which finds the text equal to MM and leaves MM alone.
        /// </summary>
        private void btnMMUp_Click(object sender, RoutedEventArgs e)
        {
            if (MM == 60)
            {
                MM = 0;
            }
            else
            {
                MM += 1;
            }

            this.txtMM.Text = MM.ToString();
        }
        private void btnSSUp_Click(object sender, RoutedEventArgs e)
        {
            if (SS == 60)
            {
                SS = 0;
            }
            else
            {
                SS += 1;
            }

            this.txtSS.Text = SS.ToString();
        }

        /// <summary>
        /// The inequality check skips the echo from the arrow buttons and the ticker, which write
        /// the text from MM themselves.
        /// </summary>
        private void txtMM_TextChanged(object sender, TextChangedEventArgs e)
        {
            // While the box holds no number (the user cleared it to type another), MM stays.
            if (txtMM.Text != MM.ToString() && int.TryParse(txtMM.Text, out int value))
            {
                MM = value;
            }
        }

        private void txtSS_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtSS.Text != SS.ToString() && int.TryParse(txtSS.Text, out int value))
            {
                SS = value;
            }
        }

        /// <summary>
        /// Mirrors the up button: 0 wraps to 60, then the next press gives 59.
        /// </summary>
        private void btnMMDown_Click(object sender, RoutedEventArgs e)
        {
            if (MM == 0)
            {
                MM = 60;
            }
            else
            {
                MM -= 1;
            }

            this.txtMM.Text = MM.ToString();
        }
        private void btnSSDown_Click(object sender, RoutedEventArgs e)
        {
            if (SS == 0)
            {
                SS = 60;
            }
            else
            {
                SS -= 1;
            }

            this.txtSS.Text = SS.ToString();
        }

        /// <summary>
        /// Shows the advanced panel and swaps to the popin button. popin_Click reverses all three
        /// visibilities.
        /// </summary>
        private void popout_Click(object sender, RoutedEventArgs e)
        {
            this.adControls.Visibility = Visibility.Visible;
            this.popout.Visibility = Visibility.Hidden;
            this.popin.Visibility = Visibility.Visible;
        }

        private void popin_Click(object sender, RoutedEventArgs e)
        {
            this.adControls.Visibility = Visibility.Hidden;
            this.popout.Visibility = Visibility.Visible;
            this.popin.Visibility = Visibility.Hidden;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Reads MM and SS as they stand, so a press during a countdown starts again from the time
        /// that is left, not from the time first set.
        /// </summary>
        public void activateTimer()
        {
            // A new Play replaces the countdown that runs, so the earlier timers stop first.
            dispatcherTimer?.Stop();
            SECTimer?.Stop();
            dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            // Hours are zero, so MM 2 and SS 30 make the one-shot fire after two and a half
            // minutes.
            dispatcherTimer.Interval = new TimeSpan(0, MM, SS);
            dispatcherTimer.Start();

            SECTimer = new DispatcherTimer();
            SECTimer.Tick += new EventHandler(SECTimer_Tick);
            SECTimer.Interval = new TimeSpan(0, 0, 1);
            SECTimer.Start();
        }

        /// <summary>
        /// Borrows a minute when seconds drop below zero: MM 1 and SS 0 give SS -1, which becomes
        /// MM 0 and SS 59. With MM at 0, the tick that brings SS to 0 stops the ticker.
        /// </summary>
        private void SECTimer_Tick(object sender, EventArgs e)
        {
            SS -= 1;

            if (SS == -1 && MM > 0)
            {
                MM -= 1;
                SS = 59;
            }
            else if (SS <= 0 && MM == 0)
            {
                // Removing a new delegate works because delegates compare equal by target and
                // method. The timer is stopped too, so it does not tick on.
                SECTimer.Tick -= new EventHandler(SECTimer_Tick);
                SECTimer.Stop();
                SS = 0;
            }

            this.txtMM.Text = MM.ToString();
            this.txtSS.Text = SS.ToString();
        }

        /// <summary>
        /// Stops itself so it fires once, then sets FailStop through the property. This raises
        /// myEvent only if the value was not already FailStop.
        /// </summary>
        public void dispatcherTimer_Tick(object sender, EventArgs e)
        {          
            dispatcherTimer.Stop();                     
            this.CommandPassThrue = Commands.FailStop;           
        }
             

        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            // The command is raised before the countdown starts, and only when the timer is
            // switched on. Going through none first raises the command again on a second press.
            this.CommandPassThrue = Commands.none;
            this.CommandPassThrue = Commands.Play;

            if (timeractive)
            {
                activateTimer();
            }
        }

        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            this.CommandPassThrue = Commands.none;
            this.CommandPassThrue = Commands.Stop;
        }

        private void FaidStop_Click(object sender, RoutedEventArgs e)
        {
            this.CommandPassThrue = Commands.none;
            this.CommandPassThrue = Commands.FailStop;
        }

        private void btnPlayRandom_Click(object sender, RoutedEventArgs e)
        {
            this.CommandPassThrue = Commands.none;
            this.CommandPassThrue = Commands.RandomPlay;

            if (timeractive)
            {
                activateTimer();
            }
        }

        /// <summary>
        /// Switches the countdown off, hides its settings and shows btnEndtimer instead of this
        /// button.
        /// </summary>
        private void btnStarttimer_Click(object sender, RoutedEventArgs e)
        {
            this.timeractive = false;
            this.gridTimer.Visibility = Visibility.Hidden;
            btnEndtimer.Visibility = Visibility.Visible;
            btnStarttimer.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Switches the countdown on and shows the minute and second settings. btnStarttimer_Click
        /// undoes this.
        /// </summary>
        private void btnEndtimer_Click(object sender, RoutedEventArgs e)
        {
            this.timeractive = true;
            this.gridTimer.Visibility = Visibility.Visible;
            btnEndtimer.Visibility = Visibility.Hidden;
            btnStarttimer.Visibility = Visibility.Visible;
        }
    }
}
