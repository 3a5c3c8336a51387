/*
 * Holds the contents of one service as plain settable properties: three strings, four string
 * lists, two litergi lists and a list of image sources.
 */
using System.Collections.Generic;

namespace wpf_Sing_Saam_Pro
{
    public class FullDiens
    {
        public string MainName { get; set; }

        public string createDate { get; set; }

        public string extraInfo { get; set; }

        

        public List<string> voorspel { get; set; }
        public List<string> Kolekte { get; set; }
        public List<string> extra { get; set; }
        public List<string> naspel { get; set; }

        public List<litergi> currentLit { get; set; }
        public List<litergi> VoorSang { get; set; }

        /// <summary>
        /// The constructor creates every list except this one, so Slides stays null until a caller
        /// assigns it.
        /// </summary>
        public List<System.Windows.Media.ImageSource> Slides { get; set; }

        public FullDiens()
        {
            currentLit = new List<litergi>();
            voorspel = new List<string>();
            Kolekte = new List<string>();
            extra = new List<string>();
            naspel = new List<string>();
            VoorSang = new List<litergi>();
        }
    }
}
