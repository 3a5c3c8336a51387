using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BasicDAL;

namespace ssKonkordansie
{
    /// <summary>
    /// The word concordance: the verses of the catalogue that hold a word. A pick is raised as
    /// PropertyChanged with the pick in PropertyName: "Ps 23:4" for psalm 23 verse 4, "Sb 12/5-2:3"
    /// for Skrifberyming 12 (old number 5-2) verse 3.
    /// </summary>
    public partial class ssKkdansie : UserControl, INotifyPropertyChanged
    {
        MelodieDB _MelodieDB;

        public event PropertyChangedEventHandler PropertyChanged;

        public ssKkdansie()
        {
            InitializeComponent();
        }

        public void SetMelodieDB(MelodieDB _MelodieDB)
        {
            this._MelodieDB = _MelodieDB;
        }

        private void btnSoek_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string woord = txtWoord.Text.Trim().ToLower();
                List<KeyValuePair<string, string>> found = new List<KeyValuePair<string, string>>();
                if (woord != "")
                {
                    foreach (KeyValuePair<string, List<string>> verse in _MelodieDB.PS_Woorde.OrderBy(o => o.Key))
                    {
                        string line = verse.Value.FirstOrDefault(l => l.ToLower().Contains(woord));
                        string pick = Pick(verse.Key);
                        if (line != null && pick != null)
                            found.Add(new KeyValuePair<string, string>(pick, pick + "  " + line));
                    }
                }
                lbVerse.ItemsSource = found;
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex);
            }
        }

        /// <summary>
        /// "p023:04" gives "Ps 23:4". "s05-2:03" gives "Sb 12/5-2:3" when the Skrifberyming whose
        /// Woorde is "s5-2" has PS "S12"; without such a song, and for other keys, null.
        /// </summary>
        private string Pick(string key)
        {
            int colon = key.IndexOf(":");
            if (colon < 2)
                return null;
            string nommer = key.Substring(1, colon - 1).TrimStart('0');
            string vers = key.Substring(colon + 1).TrimStart('0');
            if (key[0] == 'p')
                return "Ps " + nommer + ":" + vers;
            if (key[0] != 's')
                return null;
            PSDBViewModel sb = _MelodieDB.SB_listpsvm.FirstOrDefault(s => s.Woorde.ToLower() == "s" + nommer);
            if (sb == null)
                return null;
            return "Sb " + sb.PS.Substring(1) + "/" + nommer + ":" + vers;
        }

        private void lbVerse_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (lbVerse.SelectedValue == null || PropertyChanged == null)
                    return;
                PropertyChanged(this, new PropertyChangedEventArgs((string)lbVerse.SelectedValue));
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex);
            }
        }

        private void btnSluit_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }
    }
}
