/*
 * Plays audio and video files through a WPF MediaPlayer, either one file picked in a dialog or a
 * playlist that maps display names to file paths. The Speed and Volume dependency properties have
 * change callbacks that push each new value into the MediaPlayer and show it as a percentage.
 * MediaPlayer.Open only starts loading, so the MediaOpened handler starts the 10 ms timer, marks
 * the file as playing and shows the total length. While fileisplaying is true, the timer redraws
 * the position text, and MediaEnded moves playindex along the playlist. Most members catch
 * exceptions and pass them to SytaNor.ssEventLog.logerror, along with CurrentDirectory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.ComponentModel;

namespace playertest
{
    /// <summary>
    /// Interaction logic for Player.xaml
    /// </summary>
    public partial class Player : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Bounds for playback speed as a ratio, where 1 is normal speed. Only the four speed
        /// buttons clamp to them; the Speed property itself has no coercion and accepts any value.
        /// </summary>
        const double MaxSpeed = 2;
        const double MinSpeed = 0.5;
        DispatcherTimer timer;
        timerTick tick;
        bool isDragging = false;
        /// <summary>
        /// True from the moment a file opens or play() runs until Stop, the end of a single file or
        /// the end of the playlist. It gates both the position display and whether play() reopens
        /// the playlist item.
        /// </summary>
        bool _fileisplaying = false;
        public string CurrentDirectory { get; set; }
        public bool fileisplaying
        {
            get { return _fileisplaying; }
            set
            {
                if (_fileisplaying != value)
                {
                    _fileisplaying = value;
                    // Raises PropertyChanged only on a real change, so a binding to fileisplaying
                    // is not notified when the value is set to what it already holds.
                    OnPropertyChanged("fileisplaying");
                }
            }
        }
        System.Windows.Media.MediaPlayer mediaPlayer;
        public event PropertyChangedEventHandler PropertyChanged;
       public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public double Speed
        {
            get { return (double)GetValue(SpeedProperty); }
            set { SetValue(SpeedProperty, value); }
        }
       
        /// <summary>
        /// Defaults to 1.0. WPF runs onSpeedChange only when the value actually changes, so setting
        /// Speed to 1.0 while it is already 1.0 leaves the MediaPlayer and the text untouched.
        /// </summary>
        public static readonly DependencyProperty SpeedProperty =
        DependencyProperty.Register("Speed", typeof(double),
        typeof(Player), new UIPropertyMetadata(1.0,
        new PropertyChangedCallback(onSpeedChange)));

        private static void onSpeedChange(DependencyObject sender,
        DependencyPropertyChangedEventArgs e)
        {
            try
            {
                (sender as Player).mediaPlayer.SpeedRatio = (double)e.NewValue;
                string speedText;
                double val = (double)e.NewValue;
                // For example, a speed of 1.25 becomes "125", and the text box then shows "125%".
                speedText = (val * 100).ToString();
                (sender as Player).txtSpeed.Text = speedText + "%";
            }
            catch (Exception ex)
            {

                SytaNor.ssEventLog.logerror(ex);
            }
   
          
        }

        public double Volume
        {
            get
            {
                
                return (double)GetValue(VolumeProperty);
            }
            set { SetValue(VolumeProperty, value); }
        }

        /// <summary>
        /// Defaults to 0.5. As with Speed, the callback runs only on a change, and it has no try
        /// block, so any exception it throws goes back to the code that set Volume.
        /// </summary>
        public static readonly DependencyProperty VolumeProperty =
              DependencyProperty.Register("Volume", typeof(double),
              typeof(Player), new UIPropertyMetadata(0.5,
              new PropertyChangedCallback(onVolumeChange)));
        private static void onVolumeChange(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            (sender as Player).mediaPlayer.Volume = (double)e.NewValue;
            (sender as Player).txtVolume.Text = ((double)e.NewValue * 100).ToString() + "%";
      
        }

        private int openMediaCount;
        /// <summary>
        /// The key is the text shown in txtCurrentItem and the value is the path that gets opened.
        /// A position is an index into Keys or Values; a Dictionary enumerates both in the same
        /// order, so index i names the same entry in each.
        /// </summary>
        public Dictionary<string, string> playlist = new Dictionary<string, string>();

        bool playlistplaying = false;
        /// <summary>
        /// The playlist position to open next. It can move past the last entry; play() wraps it
        /// back to 0, but only when nothing is playing.
        /// </summary>
        int playindex = 0;

        /// <summary>
        /// Repeat and shuffle, set by ssSlidesUI; playback does not read them.
        /// </summary>
        public bool Herhaal { get; set; }
        public bool Meng { get; set; }
        public Player()
        {
            InitializeComponent();
            // The MediaPlayer is created after InitializeComponent and before the Speed assignment
            // below, because the Speed callback writes to mediaPlayer.SpeedRatio.
            mediaPlayer = new System.Windows.Media.MediaPlayer();
            mediaPlayer.MediaOpened += mediaPlayer_MediaOpened;
            mediaPlayer.MediaFailed += new EventHandler<ExceptionEventArgs>(mediaPlayer_MediaFailed);
            mediaPlayer.MediaEnded += mediaPlayer_MediaEnded;
            timer = new DispatcherTimer();
            // This is a DispatcherTimer, so it ticks on the UI thread. It is started in
            // mediaPlayer_MediaOpened and nothing in this class stops it.
            timer.Interval = TimeSpan.FromMilliseconds(10);
            timer.Tick += timer_Tick;
            tick = new timerTick(changeStatus);
            // Reads the starting speed from the markup's txtSpeed text using the current culture.
            // For example, "100%" becomes "100", then 100 / 100 = 1.0, which equals the default,
            // so no callback runs.
            Speed = Double.Parse(txtSpeed.Text.Replace("%", "")) / 100;
        }
        void mediaPlayer_MediaOpened(object sender, EventArgs e)
        {
            try
            {
                timer.Start();
                fileisplaying = true;
                // Runs here because NaturalDuration is known only once the media has opened. A
                // call to openMedia made earlier from play() may have hidden the total time.
                openMedia();
             
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
          
        }

        void Player_LayoutUpdated(object sender, EventArgs e)
        {
            try
            {
                GroupBox parent = this.Parent as GroupBox;
                if (parent != null)
                {
                    Grid g = parent.Parent as Grid;
                    if (g != null)
                    {
                    
                    }
                }

            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
           

        }
        public void open_file(string path)
        {
         
            try
            {
                // Relative paths are accepted, so a playlist value may be relative as well as
                // absolute. Open returns before loading finishes, and the result arrives as
                // MediaOpened or MediaFailed.
                mediaPlayer.Open(new Uri(path, UriKind.RelativeOrAbsolute));
                
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
           
        }

        public void play()
        {
            try
            {
                if (!fileisplaying)
                {
                    // This wrap runs only when nothing is playing. An empty playlist leaves index
                    // 0, the lookup on the next line throws, and the exception is logged with
                    // nothing started.
                    if (playindex >= playlist.Values.ToList().Count)
                        playindex = 0;
                    string file = playlist.Values.ToList()[playindex];
                    open_file(file);
                }
           
                // Setting this flag before Play means that when the file ends,
                // mediaPlayer_MediaEnded goes on to the next playlist item even if the file was
                // not started from the playlist.
                playlistplaying = true;
                mediaPlayer.Play();
                openMedia();
                fileisplaying = true;

            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
            
        }

        /// <summary>
        /// Leaves fileisplaying true, so the position text stays frozen and the next play() resumes
        /// the same file instead of reopening the playlist item.
        /// </summary>
        public void pause()
        {

            mediaPlayer.Pause();
        }

        public void Stop()
        {
            // Cleared before stopping so the timer stops redrawing the position. It also makes the
            // next play() reopen the item at playindex.
            fileisplaying = false;
    
            mediaPlayer.Stop();
        }

        void changeStatus()
        {
            try
            {
                if (fileisplaying)
                {
                    string sec, min, hour, milsec;
                    // Hundredths of a second in two digits: 7 ms shows as "00", 45 ms as "04" and
                    // 456 ms as "45".
                    if (mediaPlayer.Position.Milliseconds < 10)
                        milsec = "00";
                    else
                        if (mediaPlayer.Position.Milliseconds.ToString().Length > 2)
                            milsec = mediaPlayer.Position.Milliseconds.ToString().Substring(0, 2);
                        else
                            milsec = "0" + mediaPlayer.Position.Milliseconds / 10;

                    if (mediaPlayer.Position.Seconds < 10)
                        sec = "0" + mediaPlayer.Position.Seconds;
                    else
                        sec = "" + mediaPlayer.Position.Seconds;

                    if (mediaPlayer.Position.Minutes < 10)
                        min = "0" + mediaPlayer.Position.Minutes;
                    else
                        min = "" + mediaPlayer.Position.Minutes;

                        if(mediaPlayer.Position.Hours< 10)
                        hour ="0"+ mediaPlayer.Position.Hours;
                        else
                            hour = "" + mediaPlayer.Position.Hours;

                        // Example: at 1:02:05.456 this shows "01:02:05:45"; at 0:02:05.456 the
                        // hour is dropped and it shows "02:05:45". Position.Hours is the hours
                        // part only, so whole days are not shown.
                        if (mediaPlayer.Position.Hours == 0)
                            currentTimeTextBlock.Text = min + ":" + sec + ":" + milsec;
                        else
                        currentTimeTextBlock.Text = hour + ":" + min + ":" + sec + ":" + milsec;
                }
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
           
        }



        void timer_Tick(object sender, EventArgs e)
        {

            try
            {
                // The tick already runs on the dispatcher thread, so Invoke calls changeStatus
                // directly and returns once it has finished.
                this.Dispatcher.Invoke(tick);
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
         
        }


        public delegate void timerTick();
       

        private void open_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Filter = "All Supported File Types(*.mp3,*.wav,*.mpeg,*.wmv,*.avi)|*.mp3;*.wav;*.mpeg;*.wmv;*.avi";

                // Plays the opened file; play() would open the playlist's item while none plays.
                // A cancelled dialog leaves the player as it was.
                if ((bool)dlg.ShowDialog())
                {
                    open_file(dlg.FileName);
                    mediaPlayer.Play();
                }
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }

        }

        private void play_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reopens the item at playindex even while a file is playing. With playindex past
                // the end or an empty playlist, the lookup throws and the exception is logged.
                string file = playlist.Values.ToList()[playindex];
                open_file(file);
                play();
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void pause_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                pause();
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }

        }

        private void stop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Stop();
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }

        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // Applies the current Speed to the MediaPlayer again. onSpeedChange already does
                // this whenever Speed changes.
                mediaPlayer.SpeedRatio = Speed;
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void Slider_ValueChanged_1(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // Applies the current Volume to the MediaPlayer again, the same way
                // Slider_ValueChanged does for Speed.
                mediaPlayer.Volume = Volume;

            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        void changePostion(TimeSpan ts)
        {
            
            try
            {
                // Seeks by setting Position. Any exception from the MediaPlayer is logged, and the
                // position is then left as it was.
                mediaPlayer.Position = ts;
            
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        void openMedia()
        {
            try
            {
                string fulllength;
                try
                {
                    // NaturalDuration.TimeSpan throws while the duration is unknown, for example
                    // before the media has opened. The catch then hides the total time.
                    // Duration().ToString() gives "hh:mm:ss.fffffff", and Remove(0, 3) drops the
                    // "hh:" part when it is "00:".
                    fulllength = mediaPlayer.NaturalDuration.TimeSpan.Duration().ToString();
                    if (fulllength.StartsWith("00:"))
                        fulllength = fulllength.Remove(0, 3);
                }
                catch (Exception)
                {

                    FullTimeTextBlock.Visibility = Visibility.Collapsed;
                    openMediaCount = 0;
                    return;
                }



                openMediaCount = 0;
                // Example: "00:03:25.1234567" is first cut to "03:25.1234567". The last "." sits
                // at index 5, so Substring(0, 8) shows "03:25.12". When the length is a whole
                // number of seconds, TimeSpan prints no fraction, no separator is found, and the
                // whole string is shown.
                int point = fulllength.LastIndexOf(".");

                if (point == -1)
                    point = fulllength.LastIndexOf(",");
                if (point != -1)
                    FullTimeTextBlock.Text = fulllength.Substring(0, point + 3);
                else
                    FullTimeTextBlock.Text = fulllength;

                FullTimeTextBlock.Visibility = Visibility.Visible;
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        void mediaPlayer_MediaEnded(object sender, EventArgs e)
        {
            try
            {
                mediaPlayer.Stop();
                // Playlist mode: move to the next entry, and stop once the Keys lookup runs past
                // the end. An entry whose key is the empty string also ends the playlist here.
                if (playlistplaying)
                {
                    playindex += 1;
                    try
                    {
                        txtCurrentItem.Text = playlist.Keys.ToList()[playindex];
                    }
                    catch
                    {
                        txtCurrentItem.Text = "";
                    }
                    if (txtCurrentItem.Text == "")
                    {
                        fileisplaying = false;
                        return;
                    }

                    string file = playlist.Values.ToList()[playindex];
                    // fileisplaying is still true from the previous file, so play() below does not
                    // open the file again; it starts the file that open_file just loaded.
                    open_file(file);
                    play();
                }
                else
                {
                    // Outside playlist mode a finished file just ends; the position text keeps its
                    // last value because the timer no longer updates it.
                    fileisplaying = false;
                }
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }



        private void FaidStop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                fadeStop();
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        public void fadeStop()
        {
            try
            {
                double currentvolume = Volume;
                // This lowers volume by 0.1 every 500 ms, down to 0, so from 0.5 it takes about
                // 2.5 s. The saved level is then restored, so the next play starts at the old volume.
                while (Volume > 0)
                {
                    // Math.Max keeps the last step from going below zero. For example, 0.05 - 0.1
                    // gives 0 instead of -0.05. Each assignment runs onVolumeChange, which updates
                    // the MediaPlayer and txtVolume.
                    Volume = Math.Max(0, Volume - 0.1);
                    // Sleep blocks the calling thread for the whole fade. When called from
                    // FaidStop_Click, that is the UI thread.
                    System.Threading.Thread.Sleep(500);
                }
                mediaPlayer.Stop();
                Volume = currentvolume;
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void AddToPlaylist_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Multiselect = true;
                dlg.Filter = "All Supported File Types(*.mp3,*.wav,*.mpeg,*.wmv,*.avi)|*.mp3;*.wav;*.mpeg;*.wmv;*.avi";

                if ((bool)dlg.ShowDialog())
                {
                    // Key and value are both the full path, so choosing a file that is already
                    // listed overwrites its entry instead of adding a duplicate.
                    foreach (string filename in dlg.FileNames)
                        playlist[filename] = filename;
                }
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void playPlaylist_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                playlistplaying = true;
                playindex = 0;
                // Always starts from the first entry, whatever playindex held before.
                // txtCurrentItem is not updated here; PopulatePlaylist and the advance code set
                // it.
                string file = playlist.Values.ToList()[0];
                open_file(file);
                play();
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void Next_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (playlistplaying)
                {
                    // Advances even past the end. The key lookup then fails and the text is
                    // cleared, the Values lookup below throws, the outer catch logs it, and
                    // playindex stays out of range until play() wraps it.
                    playindex += 1;
                    try
                    {
                        txtCurrentItem.Text = playlist.Keys.ToList()[playindex];
                    }
                    catch
                    {
                        txtCurrentItem.Text = "";
                    }

                    string file = playlist.Values.ToList()[playindex];
                    open_file(file);
                    play();

                }
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        public void PopulatePlaylist(Dictionary<string,string> playlist)
        {
            try
            {
                txtCurrentItem.Text = "";
                playindex = 0;
                // Keeps the caller's dictionary instance rather than a copy, so entries added
                // later through AddToPlaylist_Click also appear in the caller's dictionary. A null
                // argument makes the Count check throw, and that exception is logged.
                this.playlist = playlist;
                if (playlist.Count > 0)
                    txtCurrentItem.Text = playlist.Keys.ToList()[0];

            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void btnSpeedUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Fine step of 0.01, clamped at MaxSpeed. For example, 1.995 + 0.01 = 2.005, which
                // is above 2, so Speed becomes 2.
                double newSpeed = Speed + 0.01;
                if (newSpeed <= MaxSpeed)
                    Speed = newSpeed;
                else
                    Speed = MaxSpeed;
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void btnSpeedUpUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Coarse step of 0.1, clamped at MaxSpeed. For example, 1.95 + 0.1 = 2.05, so
                // Speed becomes 2.
                double newSpeed = Speed + 0.1;
                if (newSpeed <= MaxSpeed)
                    Speed = newSpeed;
                else
                    Speed = MaxSpeed;
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void btnSpeedDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Fine step down, clamped at MinSpeed. For example, 0.505 - 0.01 = 0.495, so Speed
                // becomes 0.5.
                double newSpeed = Speed - 0.01;
                if (newSpeed >= MinSpeed)
                    Speed = newSpeed;
                else
                    Speed = MinSpeed;
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void btnSpeedDownDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Coarse step down, clamped at MinSpeed. For example, 0.55 - 0.1 = 0.45, so Speed
                // becomes 0.5.
                double newSpeed = Speed - 0.1;
                if (newSpeed >= MinSpeed)
                    Speed = newSpeed;
                else
                    Speed = MinSpeed;
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void btnvolumeUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Volume is kept in the range 0 to 1. For example, 0.995 + 0.01 = 1.005, so Volume
                // becomes 1.
                double newVolume = Volume + 0.01;
                if (newVolume <= 1)
                    Volume = newVolume;
                else
                    Volume = 1;
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void btnvolumeUpUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Coarse volume step up, capped at 1. For example, 0.95 + 0.1 = 1.05, so Volume
                // becomes 1.
                double newVolume = Volume + 0.1;
                if (newVolume <= 1)
                    Volume = newVolume;
                else
                    Volume = 1;
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void btnvolumeDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Fine volume step down, floored at 0. For example, 0.005 - 0.01 is negative, so
                // Volume becomes 0.
                double newVolume = Volume - 0.01;
                if (newVolume >= 0)
                    Volume = newVolume;
                else
                    Volume = 0;
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void btnvolumeDownDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Coarse volume step down, floored at 0. For example, 0.05 - 0.1 is negative, so
                // Volume becomes 0.
                double newVolume = Volume - 0.1;
                if (newVolume >= 0)
                    Volume = newVolume;
                else
                    Volume = 0;
            }
            catch(Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        public void SetCurrentDirectory(string CurrentDirectory)
        {
            // Does the same as the CurrentDirectory setter. The value is passed along with most of
            // the logged errors in this class.
            this.CurrentDirectory = CurrentDirectory;
        }


        #region Events
        void mediaPlayer_MediaFailed(object sender, ExceptionEventArgs e)
        {
            // Loading failures arrive here instead of as exceptions from open_file, so MediaOpened
            // never fires for the failed file and fileisplaying keeps its previous value.
            SytaNor.ssEventLog.logerror(e.ErrorException, mediaPlayer.Source, CurrentDirectory);
        }
        #endregion

        private void Image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {

        }

    }
}
