// Stand-in for Windows Media Player (WMPLib), a host program that cannot be had here. It holds only
// the members the program calls. It plays no sound: play and stop report the state change that the
// callers listen for, and newMedia reads the file's real length through TagLibSharp.
using System;

namespace WMPLib
{
    public delegate void PlayStateChangeEventHandler(int NewState);

    public interface IWMPMedia
    {
        /// <summary>The length as "mm:ss".</summary>
        string durationString { get; }
    }

    public interface IWMPControls
    {
        void play();
        void stop();
    }

    public class WindowsMediaPlayer : IWMPControls
    {
        /// <summary>Play states as the callers test them: 1 stopped, 3 playing.</summary>
        const int Stopped = 1, Playing = 3;

        public event PlayStateChangeEventHandler PlayStateChange;

        public string URL { get; set; }

        public IWMPControls controls
        {
            get { return this; }
        }

        public void play()
        {
            if (PlayStateChange != null)
                PlayStateChange(Playing);
        }

        public void stop()
        {
            if (PlayStateChange != null)
                PlayStateChange(Stopped);
        }

        /// <summary>Null when the file cannot be read as media.</summary>
        public IWMPMedia newMedia(string path)
        {
            try
            {
                using (TagLib.File file = TagLib.File.Create(path))
                {
                    return new Media(file.Properties.Duration);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        class Media : IWMPMedia
        {
            readonly TimeSpan length;

            public Media(TimeSpan length)
            {
                this.length = length;
            }

            public string durationString
            {
                get { return ((int)length.TotalMinutes).ToString("00") + ":" + length.Seconds.ToString("00"); }
            }
        }
    }
}
