using System.Collections.Generic;

namespace wpf_Sing_Saam_Pro
{
    /// <summary>
    /// One song of a service as the wizard stores it and the player plays it: the song (Ps), its
    /// melody key and recording folder (Opname, "Begeleiding\Huisorrel"...), the chosen verses
    /// ("Vers 1"...) and how they are played.
    /// </summary>
    public class litergi
    {
        public string Ps { get; set; }
        public string Melodie { get; set; }
        public string Opname { get; set; }
        public string previewDisplay { get; set; }
        public string displayverse { get; set; }
        public string LiedIndex { get; set; }

        public bool PlayIntro { get; set; }
        public bool PlaySlot { get; set; }
        public bool PlayHalf { get; set; }
        public bool PlayDiskant { get; set; }

        public List<string> verseList { get; set; }

        public double speed { get; set; }
        public double volume { get; set; }
        public double HightRatio { get; set; }

        public DisplayinfoInfo _DisplayinfoInfo { get; set; }

        /// <summary>
        /// Starts with no verses, at normal speed and the Player's default volume, the values that
        /// ssSavedLit falls back to.
        /// </summary>
        public litergi()
        {
            verseList = new List<string>();
            speed = 1;
            volume = 0.5;
        }
    }
}
