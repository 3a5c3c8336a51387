// Stand-in for Windows Media Player (WMPLib), a host program that cannot be had here. It holds only
// the members the program calls. It plays no sound, so play and stop do nothing and PlayStateChange
// never reports state 8 (media ended), the only state the callers react to; newMedia reads the
// file's real length through TagLibSharp.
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
        public event PlayStateChangeEventHandler PlayStateChange;

        public string URL { get; set; }

        public IWMPControls controls
        {
            get { return this; }
        }

        public void play()
        {
        }

        public void stop()
        {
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
