/*
 * Lets the user assemble a list of saved song entries (litergi) by picking a song from one of
 * several catalogue combo boxes, choosing verses, a melody and a recording, previewing the result
 * and saving it. SetMelodieDB fills the catalogue combos and must run before any selection, since
 * nearly every handler reads _MelodieDB. Picking a song runs cbPSSBList_SelectionChanged, which
 * fills the melody combo through GetAlternatiewe and SetMelodieSettings and lists the song's
 * verses. Each change to verses, melody or recording calls ReadyToTest, which builds a TestpPlayer
 * playlist once all three are chosen and shows the save area. Save_Click turns the current choices
 * into a litergi appended to litList, which LitListBox shows and the move and delete buttons
 * reorder, while a separate Windows Media Player instance plays a short demo of the chosen melody.
 */
using System.Linq;

namespace wpf_Sing_Saam_Pro
{
    public partial class Createlitergu : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        private System.Collections.Generic.List<string> verse = new System.Collections.Generic.List<string>();
        /// <summary>
        /// The one media player used for melody demos. It is created in the constructor and stopped
        /// whenever the song or melody changes.
        /// </summary>
        private WMPLib.WindowsMediaPlayer wplayer;

        /// <summary>
        /// Root folder for recording paths and for the error log. SetCurrentDirectory sets it.
        /// </summary>
        public string CurrentDirectory { get; set; }

        /// <summary>
        /// Maps two of the recording folder codes that LoadPlayerPlaylist uses as Opname to display
        /// names.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> Dicopname = new System.Collections.Generic.Dictionary<string, string>
        {
            { "hfvw", "SS Pro" },
            { "jvdh", "Van der Ham" }
        };

        /// <summary>
        /// The saved entries. LitListBox uses this list directly as its ItemsSource, and a plain
        /// List raises no change notifications, so every change to it is followed by
        /// LitListBox.Items.Refresh().
        /// </summary>
        private System.Collections.Generic.List<wpf_Sing_Saam_Pro.litergi> litList = new System.Collections.Generic.List<wpf_Sing_Saam_Pro.litergi>();
        /// <summary>
        /// Set by SetMelodieDB. The song lookups, favourites, alternatives and word lists all read
        /// from it.
        /// </summary>
        public BasicDAL.MelodieDB _MelodieDB;

        public Createlitergu()
        {
            // The named controls exist only after InitializeComponent, so binding and event hookup
            // come after it.
            this.InitializeComponent();
            LitListBox.ItemsSource = litList;
            // The player handler is attached once here. It puts the Play button back when a demo
            // finishes on its own.
            wplayer = new WMPLib.WindowsMediaPlayer();
            wplayer.PlayStateChange += wplayer_PlayStateChange;
        }
        /// <summary>
        /// Set from outside. LoadPlayerPlaylist keeps the last selected verse back for the slot
        /// file when this is true. Save_Click copies it and then overwrites it from the verse
        /// texts.
        /// </summary>
        public bool playHalf { get; set; }
        /// <summary>
        /// The song most recently picked in any catalogue combo. LoadPlayerPlaylist, populateWoords
        /// and the favourite buttons read it, so a song must be picked before they run.
        /// </summary>
        public BasicDAL.PSDBViewModel  selectedItem { get; set; }

        /// <summary>
        /// Shared selection handler for the catalogue combos, so it works on the sender rather than
        /// on a named combo.
        /// </summary>
        private void cbPSSBList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Stopping the demo has its own try with an empty catch, so a player failure cannot
            // stop the lists from being rebuilt.
            try
            {
                btnPlay.Visibility = System.Windows.Visibility.Visible;
                btnStop.Visibility = System.Windows.Visibility.Collapsed;
                wplayer.controls.stop();
            }
            catch
            {
            }

            try
            {
                // Index -1 comes from resetPanels and Clear_Click clearing the combos. In that
                // case only the verse step is hidden.
                if ((sender as System.Windows.Controls.ComboBox).SelectedIndex == -1)
                {
                    StepFour.Visibility = System.Windows.Visibility.Hidden;
                    return;
                }

                BasicDAL.PSDBViewModel   item = (BasicDAL.PSDBViewModel)(sender as System.Windows.Controls.ComboBox).SelectedItem;

                if (item != null)
                {
                    selectedItem = item;
                    var Alternatiewe = GetAlternatiewe(item);
                    // WPF does not allow Items to be changed while ItemsSource is set, so the
                    // source is cleared before Items.Clear.
                    cbMelodie.ItemsSource = null;
                    cbMelodie.Items.Clear();
                    // Each entry is a KeyValuePair. The Value is the text shown, and the Key is
                    // the melody key used later for file names and lookups.
                    cbMelodie.DisplayMemberPath = "Value";
                    cbMelodie.SelectedValuePath = "Key";
                    cbMelodie.ItemsSource = Alternatiewe;
                    // Must run after ItemsSource is assigned, because it searches cbMelodie.Items
                    // for the preferred melody.
                    SetMelodieSettings(item);

                    Stepfive.Visibility = System.Windows.Visibility.Visible;
                    Stepsix.Visibility = System.Windows.Visibility.Visible;
                    VerseListAvalible.ItemsSource = null;
                    verseListSelected.ItemsSource = null;
                    // Example: Aantal_verse 3 gives "Vers 1", "Vers 2", "Vers 3". A value of -1
                    // skips the loop, and the list holds only the placeholder added below.
                    int aantal = item.Aantal_verse;
                    System.Collections.Generic.List<string> addverse = new System.Collections.Generic.List<string>();
                    for (int i = 1; i <= aantal; i++)
                    {
                        addverse.Add("Vers " + System.Convert.ToString(i));
                    }

                    if (aantal == -1)
                    {
                        addverse.Add("Geen Verse in DB");
                    }

                    // The flag "t" marks the last verse as a half verse, so with 3 verses the list
                    // ends with "Vers 3 (Halwe Vers)". Save_Click looks for "Halwe" in the saved
                    // verse texts.
                    if (item.HaLwe_verS == "t")
                    {
                        addverse[addverse.Count - 1] = addverse[addverse.Count - 1] + " (Halwe Vers)";
                    }

                    VerseListAvalible.ItemsSource = addverse;
                    // The word panel is rebuilt for the new song only while its checkbox is
                    // ticked.
                    if (cbww.IsChecked == true)
                    {
                        populateWoords();
                    }
                    // The previously chosen verses belong to the old song, so they are dropped.
                    verseListSelected.Items.Clear();
                    VerseListAvalible.SelectedIndex = 0;
                    if (VerseListAvalible.Items.Count > 0)
                    {
                        StepFour.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        StepFour.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        /// <summary>
        /// Chooses the melody to preselect. It uses the favourite stored for the song; if none is
        /// stored (empty string), it uses the song's own Wysie. The comparison ignores case. When
        /// nothing matches, index 0 is used, which is the first entry in the alphabetical order
        /// built by GetAlternatiewe. Changing SelectedIndex fires cbMelodie_SelectionChanged.
        /// </summary>
        private void SetMelodieSettings(BasicDAL.PSDBViewModel   item)
        {
            string melodie = "";
            string preferred = _MelodieDB.getFavorate(item.PS);
            if (preferred == "")
            {
                preferred = item.Wysie.ToLower(); //wysie
            }
            int selectedindex = 0;
            for (int i = 0; i < cbMelodie.Items.Count; i++)
            {
                melodie = ((System.Collections.Generic.KeyValuePair<string, string>)cbMelodie.Items[i]).Key;
                if (melodie.ToLower() == preferred.ToLower())
                {
                    selectedindex = i;
                    break;
                }
            }

            cbMelodie.SelectedIndex = selectedindex;
        }

        /// <summary>
        /// Builds the melody choices for a song as melody key to display text. The song itself
        /// comes first, then every alternative named in ALternatiewe, which can be a comma- or
        /// space-separated token list. The result is sorted by display text.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> GetAlternatiewe(BasicDAL.PSDBViewModel   item)
        {
            var Alternatiewe = new System.Collections.Generic.Dictionary<string, string>();
            System.Collections.Generic.List<string> tokens = new System.Collections.Generic.List<string>();

            string alters = item.ALternatiewe;
            // An empty string or "0" means the song has no alternatives. Example: "s12, l5" loses
            // its comma and splits into "s12" and "l5".
            if (alters != "" && alters != "0")
            {
                alters = alters.Replace(",", "");
                tokens = alters.Split(' ').ToList();
            }
            // The song's own number is always a candidate, even when it has no alternatives.
            tokens.Insert(0, item.PS);
            foreach (string token in tokens)
            {
                string key = token.ToLower();
                // Double spaces in the alternatives text produce empty tokens, which are skipped
                // here.
                if (key == "")
                {
                    continue;
                }

                string displayText = "";
                // A token is classified by the letters it contains. Tokens with 's' become
                // Skrifberyming; "s12" becomes "Skrifberyming 12", with " / " and the row's
                // OuNommer appended when a row exists. Replace acts on every occurrence of the
                // first character, not only the first one.
                if (token.ToLower().Contains('s'))
                {
                    var row = _MelodieDB.GetDataRow(token);
                    string OuNommer = "";
                    if (row != null)
                    {
                        OuNommer = " / " + row.OuNommer;
                    }
                    displayText = token.Replace(token.Substring(0, 1), "Skrifberyming ") + OuNommer;

                }
                else if (token.ToLower().Contains('l'))
                {
                    // Liedboek tokens are shown only after ActivateKonkordansie has set showLB.
                    // Otherwise displayText stays empty and the token is dropped below.
                    if (showLB)
                        displayText = token.Replace(token.Substring(0, 1), "Liedboek ");
                }
                else if (!token.ToLower().Contains('h') && !token.ToLower().Contains('g'))
                {
                    displayText = token.Insert(0, "Psalm ");
                }

                // Only tokens that have display text, are not already listed and have a database
                // row are added.
                if (displayText != "" && !Alternatiewe.Keys.Contains(key))
                {
                    try
                    {
                        BasicDAL.PSDBViewModel   newrow = _MelodieDB.GetDataRow(key);
                        if (newrow != null)
                        {
                            string lowerKey = key.ToLower();
                            // Keys ending in a, b or c name a melody variant and are kept as they
                            // are, because setRadioButtons reads the a, b or c recording fields
                            // from that suffix. Any other key is replaced by the row's Wysie, so
                            // the key names the melody file.
                            if (lowerKey[lowerKey.Length - 1] != 'a' && lowerKey[lowerKey.Length - 1] != 'b' && lowerKey[lowerKey.Length - 1] != 'c')
                            {
                                key = newrow.Wysie;  // file name wysie ems
                            }
                            // Two tokens can map to the same Wysie. The first one keeps its
                            // display text.
                            if (!Alternatiewe.Keys.Contains(key))
                            {
                                Alternatiewe.Add(key, displayText);
                            }
                            //skrifberymings
                            if (!Alternatiewe.Keys.Contains(key))
                            {
                                Alternatiewe.Add(key, displayText);
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        SytaNor.ssEventLog.logerror(ex, this.CurrentDirectory);
                    }
                }
            }

            // The pairs are sorted by display text with string.CompareTo and added to a new
            // dictionary in that order, which gives the combo its alphabetical list.
            var pairs = Alternatiewe.ToList();
            pairs.Sort((firstPair, nextPair) =>
            {
                return firstPair.Value.CompareTo(nextPair.Value);
            });
            var result = new System.Collections.Generic.Dictionary<string, string>();
            foreach (var pair in pairs)
            {
                result.Add(pair.Key, pair.Value);
            }

            return result;
        }
        /// <summary>
        /// A simpler form keyed by a collection code. Only "PS" reads alternatives; for any other
        /// code the result holds just SelectedVers.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> GetAlternatiewe(string Collection, string SelectedVers)
        {
            var Alternatiewe = new System.Collections.Generic.Dictionary<string, string>();
            System.Collections.Generic.List<string> tokens = new System.Collections.Generic.List<string>();

            string alters = null;

            switch (Collection)
            {
                case "PS":
                    alters = _MelodieDB.PS_listpsvm.FirstOrDefault(x => x.PS == SelectedVers).ALternatiewe;
                    break;
                case "SB":

                    break;
                case "LB":

                    break;
                case "GS":

                    break;
                default:
                    break;
            }

            // For codes other than "PS", alters stays null, so only the inserted SelectedVers is
            // processed.
            if (alters != null)
            {
                alters = alters.Replace(",", "");
                tokens = alters.Split(' ').ToList();
            }
            tokens.Insert(0, SelectedVers);
            foreach (string token in tokens)
            {
                string displayText = "";
                // Unlike the other overload, these checks are case-sensitive and replace every
                // matching letter. For example, "s12" becomes "Skrifberyming 12" and "h3" becomes
                // "Hallelujah 3".
                if (token.Contains('s'))
                {
                    displayText = token.Replace("s", "Skrifberyming ");
                }
                else if (token.Contains('l'))
                {
                    displayText = token.Replace("l", "Liedboek ");
                }
                else if (token.Contains('h'))
                {
                    displayText = token.Replace("h", "Hallelujah ");
                }
                else
                {
                    displayText = token.Insert(0, "Psalm ");
                }

                // Duplicates are found by display text. Equal tokens give equal text, so this
                // check also keeps Add from meeting a duplicate key.
                if (!Alternatiewe.Values.Contains(displayText))
                {
                    Alternatiewe.Add(token, displayText);
                }
            }
            return Alternatiewe;
        }
        /// <summary>
        /// The same verse may be added several times; LoadPlayerPlaylist gives repeats their own
        /// labels. If no verse is selected, ToString throws and the catch logs the error.
        /// </summary>
        private void VerseAdd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Add the selected vers to the ListBox
            try
            {
                string selected = (VerseListAvalible.SelectedItem).ToString();
                verseListSelected.Items.Add(selected);
                verseListSelected.SelectedIndex = 0;
                ReadyToTest();
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        /// <summary>
        /// Items.Remove removes the first equal string. With "Vers 2" chosen twice, the earlier
        /// copy goes even if the later one is selected.
        /// </summary>
        private void VerseRemove_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Remove the selected vers from the ListBox
            try
            {
                if (verseListSelected.SelectedItem == null)
                {
                    return;
                }
                string selected = (verseListSelected.SelectedItem).ToString();
                verseListSelected.Items.Remove(selected);
                ReadyToTest();
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        /// <summary>
        /// Emptying the list makes ReadyToTest hide the save area.
        /// </summary>
        private void VerseClear_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Empty the ListBox
            try
            {
                verseListSelected.Items.Clear();
                ReadyToTest();
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        /// <summary>
        /// Any melody change stops a running demo.
        /// </summary>
        private void cbMelodie_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                btnPlay.Visibility = System.Windows.Visibility.Visible;
                btnStop.Visibility = System.Windows.Visibility.Collapsed;
                wplayer.controls.stop();
                // When the selection is cleared, SelectedItem is null and the cast to the struct
                // KeyValuePair throws. The empty catch swallows this and the null check below
                // returns.
                System.Collections.Generic.KeyValuePair<string, string> Melodie = (System.Collections.Generic.KeyValuePair<string, string>)cbMelodie.SelectedItem;
                var Melodienaam = Melodie.Key;
                var row = _MelodieDB.GetDataRow(Melodienaam);
                setRadioButtons(row, Melodienaam);
            }
            catch
            {
            }

            if (cbMelodie.SelectedItem == null)
            {
                return;
            }

            // Entries whose text carries this marker show a message and do not update the preview.
            if (((System.Collections.Generic.KeyValuePair<string, string>)cbMelodie.SelectedItem).Value.Contains("(Met kiepie reg)"))
            {
                System.Windows.MessageBox.Show("Gekiesde melodie is nie beskikbaar nie");
                return;
            }
            ReadyToTest();
        }

        /// <summary>
        /// Shows only the recording buttons for which the song row has a non-empty field matching
        /// the melody's suffix. Suffix a uses the a fields and BMa; b and c use only the two organ
        /// fields; any other suffix uses the base fields, including BM and JvdH. Collapsing a
        /// button does not uncheck it, so a hidden but checked button still counts in ReadyToTest.
        /// </summary>
        private void setRadioButtons(BasicDAL.PSDBViewModel   row, string Melodie)
        {
            rbHO.Visibility = System.Windows.Visibility.Collapsed;
            rbKO.Visibility = System.Windows.Visibility.Collapsed;
            rbBM.Visibility = System.Windows.Visibility.Collapsed;
            rbjvdh.Visibility = System.Windows.Visibility.Collapsed;

            if (Melodie[Melodie.Length - 1] == 'a')
            {
                if (row.Huisorrela != "")
                    rbHO.Visibility = System.Windows.Visibility.Visible;
                if (row.Kerkorrela != "")
                    rbKO.Visibility = System.Windows.Visibility.Visible;
                if (row.BMa != "")
                    rbBM.Visibility = System.Windows.Visibility.Visible;
            }
            else if (Melodie[Melodie.Length - 1] == 'b')
            {
                if (row.Huisorrelb != "")
                    rbHO.Visibility = System.Windows.Visibility.Visible;
                if (row.Kerkorrelb != "")
                    rbKO.Visibility = System.Windows.Visibility.Visible;
            }
            else if (Melodie[Melodie.Length - 1] == 'c')
            {
                if (row.Huisorrelc != "")
                    rbHO.Visibility = System.Windows.Visibility.Visible;
                if (row.Kerkorrelc != "")
                    rbKO.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                if (row.Huisorrel != "")
                    rbHO.Visibility = System.Windows.Visibility.Visible;
                if (row.Kerkorrel != "")
                    rbKO.Visibility = System.Windows.Visibility.Visible;
                if (row.BM != "")
                    rbBM.Visibility = System.Windows.Visibility.Visible;
                if (row.JvdH != "")
                    rbjvdh.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Shows the jvdh and BM buttons by checking the disk instead of the database. For each
        /// folder it first tries the melody key with "v.mp3" and then with "z.mp3", and shows the
        /// button if either file exists.
        /// </summary>
        private void SetOpname()
        {
            rbjvdh.Visibility = System.Windows.Visibility.Collapsed;
            rbBM.Visibility = System.Windows.Visibility.Collapsed;
            string melodieKey = ((System.Collections.Generic.KeyValuePair<string, string>)cbMelodie.SelectedItem).Key;
            bool result = SytaNor.ssGetter.CheckFileExist("jvdh", melodieKey + "v.mp3", CurrentDirectory);

            if (result == true)
            {
                rbjvdh.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                result = SytaNor.ssGetter.CheckFileExist("jvdh", melodieKey + "z.mp3", CurrentDirectory);

                if (result == true)
                {
                    rbjvdh.Visibility = System.Windows.Visibility.Visible;
                }
            }

            result = SytaNor.ssGetter.CheckFileExist("BM", melodieKey + "v.mp3", CurrentDirectory);

            if (result == true)
            {
                rbBM.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                result = SytaNor.ssGetter.CheckFileExist("BM", melodieKey + "z.mp3", CurrentDirectory);

                if (result == true)
                {
                    rbBM.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        private void cbOpname_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ReadyToTest();
        }

        /// <summary>
        /// rbHO is checked in the XAML while InitializeComponent is still building the tree, before
        /// gridSave exists, so that first call is skipped.
        /// </summary>
        private void rbOpname_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Existing guard for the call made while the control is being built.
            if (gridSave == null)
            {
                return;
            }
            ReadyToTest();
        }
        /// <summary>
        /// Gate for preview and saving. It first hides the save area and disables Stoor, so any
        /// failed condition leaves them off. Both come back only with at least one verse chosen, a
        /// melody selected and one of the four recording buttons checked. It is public so outside
        /// callers can re-check after changing the verse list.
        /// </summary>
        public void ReadyToTest()
        {
            try
            {
                gridSave.Visibility = System.Windows.Visibility.Hidden;
                Stoor.IsEnabled = false;
                if (verseListSelected.Items.Count != 0 && cbMelodie.SelectedIndex != -1 && ((bool)rbBM.IsChecked == true || (bool)rbjvdh.IsChecked == true || (bool)rbHO.IsChecked == true || (bool)rbKO.IsChecked == true))
                {
                    LoadPlayerPlaylist();
                    gridSave.Visibility = System.Windows.Visibility.Visible;
                    Stoor.IsEnabled = true;
                }
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        /// <summary>
        /// Builds the label-to-file map that TestpPlayer plays in order. Files sit at
        /// CurrentDirectory\singsaamDB\&lt;Opname&gt;\&lt;melody key&gt;&lt;letter&gt;.mp3, where i
        /// is the intro, v a verse and s the slot.
        /// </summary>
        private void LoadPlayerPlaylist()
        {
            try
            {
                string PS = selectedItem.PS;
                System.Collections.Generic.KeyValuePair<string, string> Item = (System.Collections.Generic.KeyValuePair<string, string>)cbMelodie.Items[cbMelodie.SelectedIndex];
                string Melodie = Item.Key;
                // Both organ buttons use the "hfvw" folder here, while GetCurrentURL tells them
                // apart. BM is tested last, so it wins when both it and jvdh are checked.
                string Opname = "hfvw";
                if ((bool)rbjvdh.IsChecked == true)
                {
                    Opname = "jvdh";
                }
                if ((bool)rbBM.IsChecked == true)
                {
                    Opname = "BM";
                }
                bool playIntro = (bool)cbplayIntro.IsChecked;
                bool playEnd = (bool)cbplayEnd.IsChecked;

                // Keeps only the text after the first space. With no space, IndexOf gives -1 and
                // nothing is removed.
                PS = PS.Remove(0, PS.IndexOf(" ") + 1);
                // Playlist labels are dictionary keys; a verse picked again gets its place in the
                // list after its label, so it plays again, as in the service.
                var loadverses = new System.Collections.Generic.Dictionary<string, string>();
                if (playIntro == true)
                {
                    loadverses.Add(selectedItem.PSDisplay + " inleiding", this.CurrentDirectory + "\\singsaamDB\\" + Opname + "\\" + Melodie + "i.mp3");
                }

                // With playHalf or playEnd, the loop stops one verse short. With 3 verses and
                // playEnd set, positions 0 and 1 get the "v" file and the third gets the "s" file
                // below.
                for (int i = 0; i < verseListSelected.Items.Count - (playHalf || playEnd ? 1 : 0); i++)
                {
                    string verseselected = verseListSelected.Items[i].ToString();
                    // Turns a "p" code into a label, for example "p005" to "Psalm 005" to "Psalm
                    // 5". "Psalm 00" is replaced before "Psalm 0"; the other order would leave
                    // "Psalm 05".
                    string label = verseselected.ToString().Replace("p", "Psalm ");
                    label = label.Replace("Psalm 00", "Psalm ");
                    label = label.Replace("Psalm 0", "Psalm ");
                    // Example: "Vers 2" chosen at positions 1 and 3 gives the labels "Vers 2" and
                    // "Vers 2 (3)", using the 1-based position.
                    loadverses.Add(loadverses.ContainsKey(label) ? label + " (" + (i + 1) + ")" : label, this.CurrentDirectory + "\\singsaamDB\\" + Opname + "\\" + Melodie + "v.mp3");
                }

                // playHalf takes precedence over playEnd. Either one appends the last selected
                // verse with the slot file; with neither, the loop above gave it its "v" file.
                if (playHalf)
                {
                    // With a single verse, the loop adds nothing and this slot entry is the only
                    // verse in the playlist.
                    string verseselecteds = verseListSelected.Items[verseListSelected.Items.Count - 1].ToString();
                    string label = verseselecteds.ToString().Replace("p", "Psalm ");
                    label = label.Replace("Psalm 00", "Psalm ");
                    label = label.Replace("Psalm 0", "Psalm ");

                    loadverses.Add(label + " & Slot", this.CurrentDirectory + "\\singsaamDB\\" + Opname + "\\" + Melodie + "s.mp3");
                }
                else if (playEnd)
                {
                    string versesel = verseListSelected.Items[verseListSelected.Items.Count - 1].ToString();
                    string label = versesel.ToString().Replace("p", "Psalm ");
                    label = label.Replace("Psalm 00", "Psalm ");
                    label = label.Replace("Psalm 0", "Psalm ");

                    loadverses.Add(label + " & Slot", this.CurrentDirectory + "\\singsaamDB\\" + Opname + "\\" + Melodie + "s.mp3");
                }
                // The player gets the whole list at once, replacing what it held.
                TestpPlayer.PopulatePlaylist(loadverses);
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        /// <summary>
        /// Stops any demo first, then builds a litergi from the current choices, appends it and
        /// clears the verse list for the next entry.
        /// </summary>
        private void Save_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Button_Click_2(sender, e);
                wpf_Sing_Saam_Pro.litergi  lit = new wpf_Sing_Saam_Pro.litergi ();

                lit.LiedIndex = "Lied  : ";
                string ps = "";
                // The song text comes from the first visible catalogue combo, checked in this
                // fixed order.
                if (cbPSList.Visibility == System.Windows.Visibility.Visible)
                {
                    ps = (cbPSList.Text);
                }
                else if (cbSBNewList.Visibility == System.Windows.Visibility.Visible)
                {
                    ps = cbSBNewList.Text;
                }
                else if (cbSBOldList.Visibility == System.Windows.Visibility.Visible)
                {
                    ps = cbSBOldList.Text;
                }
                else if (cbLiedBoekList.Visibility == System.Windows.Visibility.Visible)
                {
                    ps = cbLiedBoekList.Text;
                }
                else if (cbGesangeList.Visibility == System.Windows.Visibility.Visible)
                {
                    ps = cbGesangeList.Text;
                }
                lit.Ps = ps;

                System.Collections.Generic.KeyValuePair<string, string> Item = (System.Collections.Generic.KeyValuePair<string, string>)cbMelodie.SelectedItem;
                var key = Item.Key;
                // A key ending in a, b or c is stored as it is. Any other key is followed through
                // the rows: while a row's Huisorrel is "e", the key becomes that row's Wysie. The
                // Wysie of the first row without "e" is stored. Example: key X with Huisorrel "e"
                // and Wysie Y leads to row Y, and if Y is not marked, Y's Wysie is saved.
                if (key[key.Length - 1] == 'a' || key[key.Length - 1] == 'b' || key[key.Length - 1] == 'c')
                {
                    lit.Melodie = key;
                }
                else
                {
                    bool found = false;
                    do
                    {
                        BasicDAL.PSDBViewModel  row = _MelodieDB.GetDataRow(key);

                        if (row.Huisorrel == "e")
                        {
                            key = row.Wysie;
                        }
                        else
                        {
                            lit.Melodie = row.Wysie;
                            found = true;
                        }
                    } while (!found);
                }

                // Each later check overrides the earlier ones, so BM beats jvdh, and jvdh beats
                // the church organ.
                string Opname = "Huisorrel";
                if ((bool)rbKO.IsChecked == true)
                {
                    Opname = "Kerkorrel";
                }
                if ((bool)rbjvdh.IsChecked == true)
                {
                    Opname = "JoopvanderHam";
                }
                if ((bool)rbBM.IsChecked == true)
                {
                    Opname = "BybleMedia";
                }

                // Same "Begeleiding\<name>" folder form as GetCurrentURL.
                lit.Opname = "Begeleiding\\" + Opname;
                lit.PlayIntro = cbplayIntro.IsChecked == true;
                lit.PlaySlot = cbplayEnd.IsChecked == true;
                lit.PlayHalf = playHalf;
                System.Collections.Generic.List<string> allItemsInList = verseListSelected.Items.OfType<string>().ToList();
                lit.verseList = allItemsInList;
                // PlayHalf is set from the verse texts, not kept from the playHalf property: any
                // saved verse containing "Halwe" makes it true.
                var halfverse = allItemsInList.Where(r => r.Contains("Halwe")).ToList();

                if (halfverse.Count > 0)
                {
                    lit.PlayHalf = true;
                }
                else
                {
                    lit.PlayHalf = false;
                }
                string displayverse = "";
                foreach (string vers in allItemsInList)
                {
                    // Keeps the text after the first space, so "Vers 1" and "Vers 3 (Halwe Vers)"
                    // give "1, 3 (Halwe Vers), ". The trailing ", " is then trimmed.
                    string versnommer = vers.Remove(0, vers.IndexOf(' ') + 1);
                    displayverse = displayverse + versnommer + ", ";
                }
                displayverse = displayverse.Remove(displayverse.Length - 2);
                lit.displayverse = displayverse;
                lit.previewDisplay = lit.Ps + " : " + displayverse;

                // The preview player's current volume and speed are saved with the entry.
                lit.volume = TestpPlayer.Volume;
                lit.speed = TestpPlayer.Speed;
                litList.Add(lit);
                LitListBox.Items.Refresh();
                // Clearing the verses and calling ReadyToTest hides the save area until new verses
                // are chosen.
                verseListSelected.Items.Clear();
                ReadyToTest();
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        /// <summary>
        /// Setting each index to -1 fires cbPSSBList_SelectionChanged, which hides the verse step.
        /// The organ recording button becomes the default again.
        /// </summary>
        private void Clear_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            cbPSList.SelectedIndex = -1;
            cbLiedBoekList.SelectedIndex = -1;
            cbSBOldList.SelectedIndex = -1;
            cbSBNewList.SelectedIndex = -1;
            cbGesangeList.SelectedIndex = -1;
            cbMelodie.SelectedIndex = -1;
            rbHO.IsChecked = true;
        }

        /// <summary>
        /// Adds a verse only when the double-click lands inside an item container. This is judged
        /// by the visual parent of the clicked element, so clicks on a scrollbar or on empty space
        /// add nothing.
        /// </summary>
        private void VerseListAvalible_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                System.Windows.DependencyObject dep = System.Windows.Media.VisualTreeHelper.GetParent((System.Windows.DependencyObject)e.OriginalSource);
                System.Type depType = dep.GetType();

                if (depType == typeof(System.Windows.Controls.ListBoxItem) || depType == typeof(System.Windows.Controls.GridViewRowPresenter) || depType == typeof(System.Windows.Controls.ContentPresenter))
                {
                    string selected = (VerseListAvalible.SelectedItem).ToString();
                    verseListSelected.Items.Add(selected);
                    verseListSelected.SelectedIndex = 0;
                    ReadyToTest();
                }
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        /// <summary>
        /// Returns the live list, so the caller sees later changes.
        /// </summary>
        public System.Collections.IEnumerable GetItemSource()
        {
            return litList;
        }

        /// <summary>
        /// Shared handler for the tab buttons, dispatched by the sender's Name.
        /// kkshow_PropertyChanged calls it with a tab button as sender for that reason.
        /// </summary>
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                string Naam = (sender as System.Windows.Controls.Button).Name.ToString();
                // All tabs and lists are reset before one is highlighted, so only one list is
                // visible afterwards.
                resetButtons();
                resetPanels();

                // The highlight brush, border and margin are passed to each switch method.
                // switchtabLb and switchtabG only show their list and leave the tab look
                // unchanged.
                System.Windows.Media.SolidColorBrush selectedscb = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 136));

                System.Windows.Thickness selectedBT = new System.Windows.Thickness(2, 2, 2, 0);
                System.Windows.Thickness selectedMarg = new System.Windows.Thickness(0, 0, 2, 0);

                switch (Naam)
                {
                    case "tabPs":
                        switchtabPS(selectedscb, selectedBT, selectedMarg);
                        break;
                    case "tabSb":
                        switchtabSb(selectedscb, selectedBT, selectedMarg);
                        break;
                    case "tabLb":
                        switchtabLb(selectedscb, selectedBT, selectedMarg);
                        break;
                    case "tabG":
                        switchtabG(selectedscb, selectedBT, selectedMarg);
                        break;
                    case "tabSBold":
                        switchtabSBold(selectedscb, selectedBT, selectedMarg);
                        break;
                    case "tabSBnew":
                        switchtabSBnew(selectedscb, selectedBT, selectedMarg);
                        break;

                    default:
                        break;
                }
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        /// <summary>
        /// Hides every catalogue list, unticks the word checkbox and clears all selections. The
        /// clearing fires cbPSSBList_SelectionChanged with index -1. It also hides the later steps
        /// and the save area, and restores the default recording button.
        /// </summary>
        private void resetPanels()
        {
            try
            {
                cbPSList.Visibility = System.Windows.Visibility.Hidden;
                cbSBOldList.Visibility = System.Windows.Visibility.Hidden;
                cbSBNewList.Visibility = System.Windows.Visibility.Hidden;
                cbLiedBoekList.Visibility = System.Windows.Visibility.Hidden;
                cbGesangeList.Visibility = System.Windows.Visibility.Hidden;
                cbww.IsChecked = false;
                kieswoordeBlock.Visibility = System.Windows.Visibility.Collapsed;

                cbPSList.SelectedIndex = -1;
                cbSBOldList.SelectedIndex = -1;
                cbSBNewList.SelectedIndex = -1;
                cbLiedBoekList.SelectedIndex = -1;
                cbGesangeList.SelectedIndex = -1;
                StepFour.Visibility = System.Windows.Visibility.Hidden;
                VerseListAvalible.ItemsSource = null;
                verseListSelected.ItemsSource = null;
                Stepfive.Visibility = System.Windows.Visibility.Hidden;
                cbMelodie.ItemsSource = null;
                Stepsix.Visibility = System.Windows.Visibility.Hidden;
                rbHO.IsChecked = true;
                gridSave.Visibility = System.Windows.Visibility.Hidden;
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        private void switchtabLb(System.Windows.Media.SolidColorBrush selectedscb, System.Windows.Thickness selectedBT, System.Windows.Thickness selectedMarg)
        {
            try
            {
                cbLiedBoekList.Visibility = System.Windows.Visibility.Visible;
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        private void switchtabG(System.Windows.Media.SolidColorBrush selectedscb, System.Windows.Thickness selectedBT, System.Windows.Thickness selectedMarg)
        {
            try
            {
                cbGesangeList.Visibility = System.Windows.Visibility.Visible;
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        /// <summary>
        /// Highlights both the main Skrifberyming tab and the sub-tab, shows the sub-tab grid and
        /// the old list.
        /// </summary>
        private void switchtabSBold(System.Windows.Media.SolidColorBrush selectedscb, System.Windows.Thickness selectedBT, System.Windows.Thickness selectedMarg)
        {
            try
            {
                // tabSb
                tabSb.Background = selectedscb;
                tabSb.BorderThickness = selectedBT;
                tabSb.FontSize = 30;
                tabSb.Margin = selectedMarg;
                // tabSBold
                tabSBold.Background = selectedscb;
                tabSBold.BorderThickness = selectedBT;
                tabSBold.FontSize = 15;
                tabSBold.Margin = selectedMarg;
                // GridSb
                GridSb.Visibility = System.Windows.Visibility.Visible;
                // cbSBOldList
                cbSBOldList.Visibility = System.Windows.Visibility.Visible;
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        /// <summary>
        /// Like switchtabSBold, but highlights the sub-tab for the new list and shows that list.
        /// </summary>
        private void switchtabSBnew(System.Windows.Media.SolidColorBrush selectedscb, System.Windows.Thickness selectedBT, System.Windows.Thickness selectedMarg)
        {
            try
            {
                // tabSb
                tabSb.Background = selectedscb;
                tabSb.BorderThickness = selectedBT;
                tabSb.FontSize = 30;
                tabSb.Margin = selectedMarg;
                // tabSBnew
                tabSBnew.Background = selectedscb;
                tabSBnew.BorderThickness = selectedBT;
                tabSBnew.FontSize = 15;
                tabSBnew.Margin = selectedMarg;
                // GridSb
                GridSb.Visibility = System.Windows.Visibility.Visible;
                // cbSBNewList
                cbSBNewList.Visibility = System.Windows.Visibility.Visible;
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        /// <summary>
        /// Opening the main Skrifberyming tab shows the old list, with the same look switchtabSBold
        /// gives.
        /// </summary>
        private void switchtabSb(System.Windows.Media.SolidColorBrush selectedscb, System.Windows.Thickness selectedBT, System.Windows.Thickness selectedMarg)
        {
            try
            {
                // tabSb
                tabSb.Background = selectedscb;
                tabSb.BorderThickness = selectedBT;
                tabSb.FontSize = 30;
                tabSb.Margin = selectedMarg;
                // tabSBold
                tabSBold.Background = selectedscb;
                tabSBold.BorderThickness = selectedBT;
                tabSBold.FontSize = 15;
                tabSBold.Margin = selectedMarg;
                // GridSb
                GridSb.Visibility = System.Windows.Visibility.Visible;
                // cbSBOldList
                cbSBOldList.Visibility = System.Windows.Visibility.Visible;
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        /// <summary>
        /// Highlights the psalm tab and shows its list.
        /// </summary>
        private void switchtabPS(System.Windows.Media.SolidColorBrush selectedscb, System.Windows.Thickness selectedBT, System.Windows.Thickness selectedMarg)
        {
            try
            {
                tabPs.Background = selectedscb;
                tabPs.BorderThickness = selectedBT;
                tabPs.FontSize = 30;
                tabPs.Margin = selectedMarg;
                cbPSList.Visibility = System.Windows.Visibility.Visible;
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        /// <summary>
        /// Restores the default look on every tab. The two sub-tabs get a smaller font than the
        /// main tabs. It also hides the sub-tab grid.
        /// </summary>
        private void resetButtons()
        {
            try
            {
                System.Windows.Media.SolidColorBrush defaultscb = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(221, 221, 221));
                System.Windows.Thickness defaultBT = new System.Windows.Thickness(1);
                System.Windows.Thickness defaultMarg = new System.Windows.Thickness(0, 5, 2, 0);
                tabPs.Background = defaultscb;
                tabPs.BorderThickness = defaultBT;
                tabPs.FontSize = 15;
                tabPs.Margin = defaultMarg;

                tabSb.Background = defaultscb;
                tabSb.BorderThickness = defaultBT;
                tabSb.FontSize = 15;
                tabSb.Margin = defaultMarg;

                tabSBnew.Background = defaultscb;
                tabSBnew.BorderThickness = defaultBT;
                tabSBnew.FontSize = 10;
                tabSBnew.Margin = defaultMarg;

                tabSBold.Background = defaultscb;
                tabSBold.BorderThickness = defaultBT;
                tabSBold.FontSize = 10;
                tabSBold.Margin = defaultMarg;

                GridSb.Visibility = System.Windows.Visibility.Hidden;
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        private void cbGesangeList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }

        private void cbPSList_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Plays a demo of the selected melody with the chosen recording and swaps the Play button
        /// for Stop.
        /// </summary>
        private void Button_Click_1(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // get url
                wplayer.URL = GetCurrentURL();
                wplayer.controls.play();
                btnPlay.Visibility = System.Windows.Visibility.Collapsed;
                btnStop.Visibility = System.Windows.Visibility.Visible;
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        /// <summary>
        /// Builds the demo location from the melody key in upper case, the
        /// "Begeleiding\&lt;recording&gt;" folder and a block name tied to the recording. Later
        /// checks win, as in Save_Click. SytaNor.ssGetter.getdemoLitURL resolves these into the
        /// URL.
        /// </summary>
        private string GetCurrentURL()
        {
            string fileName = ((System.Collections.Generic.KeyValuePair<string, string>)cbMelodie.SelectedItem).Key.ToUpper();
            string Opname = "Huisorrel";
            string blockName = "PitatrHo";
            if ((bool)rbKO.IsChecked == true)
            {
                Opname = "Kerkorrel";
                blockName = "PitatrKo";
            }
            if ((bool)rbjvdh.IsChecked == true)
            {
                Opname = "JoopvanderHam";
                blockName = "PitaJvdH";
            }
            if ((bool)rbBM.IsChecked == true)
            {
                Opname = "BybleMedia";
                blockName = "PitatrBM";
            }
            string Lpath = "Begeleiding\\" + Opname;
            fileName = SytaNor.ssGetter.getdemoLitURL(fileName, Lpath, CurrentDirectory, blockName);
            return fileName;
        }

        /// <summary>
        /// Stops the demo. Save_Click also calls it so nothing keeps playing after a save.
        /// </summary>
        private void Button_Click_2(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                wplayer.controls.stop();
                btnPlay.Visibility = System.Windows.Visibility.Visible;
                btnStop.Visibility = System.Windows.Visibility.Collapsed;
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        /// <summary>
        /// Stores the selected melody key as the favourite for the current song, which
        /// SetMelodieSettings picks up the next time the song is selected.
        /// </summary>
        private void Button_Click_3(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Collections.Generic.KeyValuePair<string, string> Item = (System.Collections.Generic.KeyValuePair<string, string>)cbMelodie.SelectedItem;

            _MelodieDB.updatefavorite(selectedItem.PS, Item.Key);
        }

        /// <summary>
        /// State 8 is the media-ended state in the Windows Media Player numbering. When a demo ends
        /// by itself, Play returns just as it does after Stop.
        /// </summary>
        private void wplayer_PlayStateChange(int NewState)
        {
            if (NewState == 8)
            {
                btnPlay.Visibility = System.Windows.Visibility.Visible;
                btnStop.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void TestpPlayer_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
        }



        /// <summary>
        /// Must be called once before the control is used. Each call adds another PropertyChanged
        /// subscription on kkshow.
        /// </summary>
        internal void SetMelodieDB(BasicDAL.MelodieDB _MelodieDB)
        {
            this._MelodieDB = _MelodieDB;

            // The catalogue loads no Gesange, so cbGesangeList stays empty.
            cbPSList.ItemsSource = _MelodieDB.PS_listpsvm;
            cbSBOldList.ItemsSource = _MelodieDB.SB_old_listpsvm;
            cbSBNewList.ItemsSource = _MelodieDB.SB_listpsvm;
            cbLiedBoekList.ItemsSource = _MelodieDB.LB_listpsvm;

            // The concordance view gets the same database, and its PropertyChanged event is used
            // as a "go to this verse" request.
            kkshow.SetMelodieDB(_MelodieDB);
            WoordeDic = _MelodieDB.PS_Woorde;
            kkshow.PropertyChanged += kkshow_PropertyChanged;
        }
        /// <summary>
        /// Decodes a concordance request held in PropertyName. The first character picks the
        /// collection; the first three characters are dropped; the text up to ":" is the number and
        /// the text after ":" is the verse. For example, "Pxx23:4" gives targetPS "23" and verse
        /// "4", and "Sxx12/1:3" gives "S12" and verse "3".
        /// </summary>
        private void kkshow_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            string PropertyName = e.PropertyName;
            string targetPS = PropertyName.Remove(0, 3); //get the skrifberyming number
            targetPS = targetPS.Remove(targetPS.IndexOf(":"));
            string versnommer = PropertyName.Substring(PropertyName.IndexOf(":") + 1);
            if (PropertyName[0] == 'P')
            {
                // Switching tabs and then selecting the song fires cbPSSBList_SelectionChanged,
                // which clears the chosen verses, so the verse is added only after the song is
                // selected.
                Button_Click(tabPs, new System.Windows.RoutedEventArgs());
                for (int i = 0; i < cbPSList.Items.Count; i++)
                {
                    string ps = (cbPSList.Items[i] as  BasicDAL.PSDBViewModel  ).PS.ToString();
                    if (ps == targetPS)
                    {
                        cbPSList.SelectedIndex = i;
                        break;
                    }
                }
            }
            if (PropertyName[0] == 'S')
            {
                Button_Click(tabSBnew, new System.Windows.RoutedEventArgs());
                // For Skrifberyming, the part before "/" gets an "S" prefix to match the PS values
                // in the new list.
                targetPS = "S" + targetPS.Remove(targetPS.IndexOf("/"));

                for (int i = 0; i < cbSBNewList.Items.Count; i++)
                {
                    string ps = (cbSBNewList.Items[i] as  BasicDAL.PSDBViewModel  ).PS.ToString();
                    if (ps == targetPS)
                    {
                        cbSBNewList.SelectedIndex = i;
                        break;
                    }
                }
            }
            // The verse is added even when no song matched, and the concordance view is then
            // hidden.
            verseListSelected.Items.Add("Vers " + versnommer);
            (sender as ssKonkordansie.ssKkdansie).Visibility = System.Windows.Visibility.Collapsed;
            ReadyToTest();
        }

        /// <summary>
        /// Same as Button_Click_3: stores the selected melody key as the favourite for the current
        /// song.
        /// </summary>
        private void btnsetFavorate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Collections.Generic.KeyValuePair<string, string> Item = (System.Collections.Generic.KeyValuePair<string, string>)cbMelodie.SelectedItem;
            _MelodieDB.updatefavorite(selectedItem.PS, Item.Key);
        }

        internal void SetCurrentDirectory(string CurrentDirectory)
        {
            this.CurrentDirectory = CurrentDirectory;
        }

        /// <summary>
        /// Public way to stop the demo from outside. Player errors are ignored.
        /// </summary>
        public void StopPlay()
        {
            try
            {
                btnPlay.Visibility = System.Windows.Visibility.Visible;
                btnStop.Visibility = System.Windows.Visibility.Collapsed;
                wplayer.controls.stop();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Swaps the selected entry with the one above it in litList. The first entry and an empty
        /// selection are left alone.
        /// </summary>
        private void MoveUp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (LitListBox.SelectedIndex == -1)
            {
                return;
            }
            if (LitListBox.SelectedIndex > 0)
            {
                Swap(litList, LitListBox.SelectedIndex, LitListBox.SelectedIndex - 1);
                LitListBox.Items.Refresh();
            }
        }

        /// <summary>
        /// Swaps the selected entry with the one below it. The last entry is left alone.
        /// </summary>
        private void MoveDown_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (LitListBox.SelectedIndex == -1)
            {
                return;
            }
            if (LitListBox.SelectedIndex < LitListBox.Items.Count - 1)
            {
                Swap(litList, LitListBox.SelectedIndex, LitListBox.SelectedIndex + 1);
                LitListBox.Items.Refresh();
            }
        }

        private void DeleteItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // delete item from list
            if (LitListBox.SelectedIndex == -1)
            {
                return;
            }
            if (LitListBox.SelectedIndex != -1)
            {
                // Removes by the selected index's item, then refreshes because the List sends no
                // notification.
                litList.Remove(litList[LitListBox.SelectedIndex]);
                LitListBox.Items.Refresh();
            }
        }
        /// <summary>
        /// Exchanges two entries in place.
        /// </summary>
        private static void Swap(System.Collections.Generic.IList<wpf_Sing_Saam_Pro.litergi> list, System.Int32 indexA, System.Int32 indexB)
        {
            wpf_Sing_Saam_Pro.litergi  tmp = list[indexA];
            list[indexA] = list[indexB];
            list[indexB] = tmp;
        }

        /// <summary>
        /// Adopts the caller's list by reference, so later adds, moves and clearControl act on that
        /// same list.
        /// </summary>
        internal void SetItemSource(System.Collections.Generic.List<wpf_Sing_Saam_Pro.litergi> list)
        {
            litList = list;
            LitListBox.ItemsSource = litList;
        }

        /// <summary>
        /// Empties the shared list rather than replacing it, so the caller's reference sees the
        /// change too.
        /// </summary>
        internal void clearControl()
        {
            try
            {
                if (litList != null)
                {
                    litList.Clear();
                }
                LitListBox.Items.Refresh();
            }
            catch (System.Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, this.CurrentDirectory);
            }
        }

        private void tabkk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Caps the concordance view at this control's height before showing it.
            kkshow.MaxHeight = this.ActualHeight;
            kkshow.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Shows the word checkbox and the concordance tab. Setting showLB makes GetAlternatiewe
        /// list Liedboek melodies from the next song selection on.
        /// </summary>
        internal void ActivateKonkordansie()
        {
            cbww.Visibility = System.Windows.Visibility.Visible;
            tabkk.Visibility = System.Windows.Visibility.Visible;
            showLB = true;
        }

        private void popup_Opened(object sender, System.EventArgs e)
        {
        }

        private void CheckBox_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            populateWoords();
        }
        /// <summary>
        /// Shows word blocks for the selected song. It builds a key from selectedItem.Woorde and
        /// adds one ssDisplay per WoordeDic entry whose key contains it. Each block gets this
        /// control through SetParent.
        /// </summary>
        public void populateWoords()
        {
            kieswoordeBlock.Visibility = System.Windows.Visibility.Visible;

            string key = selectedItem.Woorde.ToLower();
            // Non-"s" numbers are padded to three digits with a "p" prefix: "5" becomes "p005",
            // "23" becomes "p023" and "117" becomes "p117".
            if (key[0] != 's')
            {
                if (key.Length == 1)
                {
                    key = "00" + key;
                }
                else if (key.Length == 2)
                {
                    key = "0" + key;
                }
                key = "p" + key;
            }
            else
            {
                // "s" keys are padded to two digits and keep the text from "-" on, so "s3-1" gives
                // number "3", then "03", then "s03-1". Replace removes every "s", not only the
                // first.
                string number = key.Replace("s", "");
                number = number.Remove(number.IndexOf("-"));
                if (number.Length == 1)
                {
                    number = "0" + number;
                }
                string suffix = key.Substring(key.IndexOf("-"));
                key = "s" + number + suffix;
            }

            // The match is on a substring of the key, so every entry whose key contains the built
            // key is shown, in dictionary order.
            System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<string>>> query = from woord in WoordeDic where woord.Key.Contains(key) select woord;
            // Old blocks are removed first, so switching songs does not stack them.
            kieswoorde.Children.Clear();
            wpf_Sing_Saam_Pro.ssDisplay ss;
            foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<string>> entry in query)
            {
                ss = new wpf_Sing_Saam_Pro.ssDisplay();
                ss.SetWords(entry.Key, entry.Value);
                ss.SetHeading(entry.Key);
                ss.SetParent(this);
                kieswoorde.Children.Add(ss);
            }
        }
        /// <summary>
        /// Word lists per song, taken from _MelodieDB.PS_Woorde in SetMelodieDB.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> WoordeDic { get; set; }


        private void CheckBox_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            kieswoordeBlock.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void VerseListAvalible_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Adds the verse given by the text after the first ":" in key, so "p023:4" adds "Vers 4",
        /// then re-checks the preview.
        /// </summary>
        internal void setClick(string key)
        {
            string versnommer = key.Remove(0, key.IndexOf(":") + 1);
            verseListSelected.Items.Add("Vers " + versnommer);
            ReadyToTest();
        }

        /// <summary>
        /// Set by ActivateKonkordansie. GetAlternatiewe reads it to decide whether Liedboek
        /// melodies are offered.
        /// </summary>
        public bool showLB { get; set; }
    }
}
