/*
 * Lets the user build and preview one accompanied hymn: a tab picks a song list, the song's verse
 * count fills the available verses, its melody alternatives fill cbMelodie, and the melody's
 * recording fields decide which style radio buttons show. Every change to verses, melody or style
 * runs ReadyToTest, which rebuilds the TestpPlayer playlist and one preview item in
 * lbkistSpeelList. SetMelodieDB and SetCurrentDirectory must be called before songs are picked,
 * because the handlers read rows and favourites from _MelodieDB and build file paths from
 * CurrentDirectory. Playing turns the choices into a litergi, writes a temporary list through
 * PreLoadLit and plays it on kistSpeelPlayer with the step panels disabled until SetcurrentCommand
 * reports Stop or FailStop. The concordance panel kkshow and the word panels can also push a song
 * and verse into the selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using wpf_Sing_Saam_Pro;
using SytaNor;
using System.ComponentModel;
using System.Collections.ObjectModel;
using BasicDAL;
using System.Windows.Documents;
using System.Windows.Threading;
using playertest;

namespace wpf_Sing_Saam_Pro
{
    public partial class KitsSpeel : UserControl
    {
     
        /// <summary>
        /// Windows Media Player COM object; in this class it is only created and stopped, on song
        /// and melody changes, in Button_Click_2 and in StopPlay.
        /// </summary>
        WMPLib.WindowsMediaPlayer wplayer;
        

        
        /// <summary>
        /// Catalogue set by SetMelodieDB; the song, melody, favourite and word lookups all
        /// dereference it, so it must be set before any list selection fires.
        /// </summary>
        public MelodieDB _MelodieDB;
        
        


        /// <summary>
        /// Root folder for recordings, which are read as
        /// CurrentDirectory\singsaamDB\&lt;folder&gt;\&lt;melody&gt;&lt;letter&gt;.mp3; it is also
        /// passed to every error log call.
        /// </summary>
        public string CurrentDirectory
        { get; set; }

       
       
        List<string> verse = new List<string>();


        private Dictionary<string, string> Dicopname = new Dictionary<string, string> { { "ixvevio", "SS Pro" },
                                                                                          { "jvdh", "Van der Ham" } };






        /// <summary>
        /// List handed out by GetItemSource, replaced by SetItemSource and emptied by clearControl;
        /// the same object is shared with the caller, so clearing it empties the caller's list too.
        /// </summary>
        List<litergi> litList = new List<litergi>();




        /// <summary>
        /// Builds the control; hooking the player event is deferred to the first layout pass, and
        /// all three command states start at none.
        /// </summary>
        public KitsSpeel()
        {
            InitializeComponent();
            wplayer = new WMPLib.WindowsMediaPlayer();

            this.LayoutUpdated += KitsSpeel_LayoutUpdated;

            currentCommand = Commands.none;
            currentPlayCommand = sPlayCommands.none;
            currentPlaygroup = splayGroups.none;
       }

        void KitsSpeel_LayoutUpdated(object sender, EventArgs e)
        {
            try
            {
                kistSpeelPlayer.PropertyChanged -= Activeplayer_PropertyChanged;
                kistSpeelPlayer.PropertyChanged += Activeplayer_PropertyChanged;
                LayoutUpdated -= KitsSpeel_LayoutUpdated;
            }
            catch(Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }

        }
        /// <summary>
        /// Runs for every property kistSpeelPlayer reports, not only playback state; whenever the
        /// player is not playing, the preview item last given to setcurrentPlay has its view reset.
        /// The cast requires the sender to be a Player.
        /// </summary>
        void Activeplayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (((Player)sender).fileisplaying == false && activeitem != null)
            {
                activeitem.resetview();
            }
        }

        /// <summary>
        /// True when any selected verse text contains "Halwe"; set by LoadPlayerPlaylist and copied
        /// into the litergi by getCurrentlit, so ReadyToTest runs LoadPlayerPlaylist before
        /// BuildPlayItem.
        /// </summary>
        public bool playHalf { get; set; }


        /// <summary>
        /// The song last chosen in a list; it is not cleared when a list goes back to index -1, so
        /// later favourite and word actions still use the previous song.
        /// </summary>
        public PSDBViewModel selectedItem
        { get; set; }
        





        /// <summary>
        /// Handles a song choice: fills cbMelodie with the song's alternatives, selects the
        /// favourite melody, rebuilds the available verse list and empties the chosen verses, then
        /// shows the step panels that apply.
        /// </summary>
        private void cbPSSBList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A failing stop is swallowed so it can't block the rest of the selection change.
                try 
                { 
                    wplayer.controls.stop(); 
                } 
                catch 
                { }

                // Index -1 comes from resetPanels or Clear_Click; only step four is hidden and the
                // melody list keeps its old content until the next song.
                if (((ComboBox)sender).SelectedIndex == -1)
                    {
                        StepFour.Visibility = Visibility.Hidden;
                        return;
                        }


                PSDBViewModel song = (PSDBViewModel)((ComboBox)sender).SelectedItem;

                if (song != null)
                {

                    selectedItem = song;

                    // Keys are melody codes and values are the labels the user sees.
                    Dictionary<string, string> AlternativeDictionary = GetAlternatiewe(song);

                    

                    
                    { 
                        // ItemsSource is cleared first because WPF does not allow Items to be
                        // changed while ItemsSource is set.
                        this.cbMelodie.ItemsSource = null;
                        this.cbMelodie.Items.Clear();
                        cbMelodie.DisplayMemberPath = "Value";
                        cbMelodie.SelectedValuePath = "Key";
                       
                        // Binding a dictionary gives KeyValuePair<string,string> items: the label
                        // is shown, the code is the value, and later handlers cast SelectedItem
                        // back to that pair.
                        cbMelodie.ItemsSource = AlternativeDictionary; 
                        // Must follow the binding, since it scans cbMelodie.Items for the
                        // favourite; its SelectedIndex change fires cbMelodie_SelectionChanged.
                        SetMelodieSettings(song);
                    
                    }

                    Stepfive.Visibility = Visibility.Visible;
                    Stepsix.Visibility = Visibility.Visible;

                    VerseListAvalible.ItemsSource = null;
                    verseListSelected.ItemsSource = null;


                    // For example, 3 gives "Vers 1", "Vers 2", "Vers 3"; 0 gives an empty list,
                    // and -1 gives the single entry "Geen Verse in DB".
                    int Aantal_verse = song.Aantal_verse;

                    List<string> itemsource = new List<string>();

                    for (int i = 1; i <= Aantal_verse; i++)
                    {
                        itemsource.Add("Vers " + i.ToString());
                    }

                    if (Aantal_verse == -1)
                    {
                        itemsource.Add("Geen Verse in DB");
                    }



                    // The last entry gets the suffix, e.g. "Vers 3 (Halwe Vers)";
                    // LoadPlayerPlaylist later spots a half verse by "Halwe" in the text. With no
                    // entries the index is -1, the outer catch logs the exception and the rest of
                    // the method is skipped.
                    if (song.HaLwe_verS == "t")
                    {
                        itemsource[itemsource.Count - 1] = itemsource[itemsource.Count - 1] + " (Halwe Vers)" ;
                    }

                    VerseListAvalible.ItemsSource = itemsource;

                    // Refreshes the word panels for the new song when the word checkbox is ticked.
                    if (cbww.IsChecked == true)
                    {
                        populateWoords();
                    }


                    // Chosen verses from the previous song are dropped; verseListSelected is
                    // filled through Items, not ItemsSource, and the first available verse is
                    // preselected for the add button.
                    verseListSelected.Items.Clear();
                    VerseListAvalible.SelectedIndex = 0;

                    // Step four only shows when there is at least one verse entry to pick from.
                    if (VerseListAvalible.Items.Count > 0)
                    {
                        StepFour.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        StepFour.Visibility = Visibility.Hidden;
                    }

                    

                }
            }
            catch (Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        /// <summary>
        /// Picks the default melody: the stored favourite for the song's PS, or the song's Wysie
        /// when none is stored. The first key that matches case-insensitively is selected; with no
        /// match index 0, the first label in sorted order, is used.
        /// </summary>
        private void SetMelodieSettings(PSDBViewModel item)
        {
            string melodie = "";

            string favorate = _MelodieDB.getFavorate(item.PS);

            if (favorate == "")
            {
                favorate = item.Wysie.ToLower();
            }

            int iFavorate = 0;

            for (int i = 0; i < cbMelodie.Items.Count; i++)
            {
                melodie = ((KeyValuePair<string, string>)cbMelodie.Items[i]).Key;

                if (melodie.ToLower() == favorate.ToLower())
                {
                    iFavorate = i;
                    break;
                }

            }


            cbMelodie.SelectedIndex = iFavorate;
        }

        /// <summary>
        /// Builds the melody choices for a song as code → label. The song's own PS comes first,
        /// then the codes in ALternatiewe with commas removed and split on spaces. The first of
        /// 's', 'l', 'h' or 'g' checked that occurs anywhere in the code decides the label; 'h' and
        /// 'g' codes and codes whose row is missing are left out. Codes not ending in a, b or c are
        /// stored under their row's Wysie, so songs sharing a melody collapse into one entry, and
        /// the result is reordered by label.
        /// </summary>
        private Dictionary<string, string> GetAlternatiewe(PSDBViewModel item)
        {
            
            Dictionary<string, string> AlternatiefDictionary = new Dictionary<string, string>();

            List<string> keys = new List<string>();

            string Alternatiewe = item.ALternatiewe;
            // Both an empty string and "0" mean the song has no alternatives.
            if (Alternatiewe != "" && Alternatiewe != "0")
            {
                Alternatiewe = Alternatiewe.Replace(",", "");
                keys = Alternatiewe.Split(' ').ToList();

            }
            // The song's own code goes first, so on a shared Wysie its label is the one kept.
            keys.Insert(0, item.PS);
            foreach(string key in keys)
            {
                string lkey = key.ToLower();
                // Empty codes come from doubled spaces in the split.
                if(lkey == "")
                {
                    continue;
                }
                string label = "";
                if (key.ToLower().Contains('s'))
                {
                    PSDBViewModel sbRow = _MelodieDB.GetDataRow(key);
                    string OuNommer = "";
                    if(sbRow != null)
                    {
                        OuNommer = " / " + sbRow.OuNommer;
                    }
                    // Replace swaps every occurrence of the first character, so "s12" becomes
                    // "Skrifberyming 12", followed by " / " and the row's OuNommer when a row is
                    // found.
                    label = key.Replace(key.Substring(0, 1), "Skrifberyming ")+OuNommer;
                }
                else if (key.ToLower().Contains('l'))
                {
                    // Liedboek codes get a label only after ActivateKonkordansie has set showLB;
                    // otherwise the empty label drops them.
                    if(showLB)
                    {
                        label = key.Replace(key.Substring(0, 1), "Liedboek ");
                    }
                    
                }
                else if (key.ToLower().Contains('h') || key.ToLower().Contains('g'))
                {
                }
                else
                { 
                    // Codes without the checked letters are taken as Psalm numbers, e.g. "23"
                    // becomes "Psalm 23".
                    label = key.Insert(0, "Psalm ");
                }

                if(label != "")
                { 
                    // The check uses the lowercase code, before any Wysie substitution below.
                    if (!AlternatiefDictionary.Keys.Contains(lkey))
                    {
                        try
                        {
                            PSDBViewModel altrow = _MelodieDB.GetDataRow(lkey);
                            if(altrow != null)
                            { 
                                string testKey = lkey.ToLower();
                                // lkey can't be empty here because of the skip above, so the last
                                // character always exists.
                                if (testKey[testKey.Length-1] != 'a' && testKey[testKey.Length-1] != 'b'&& testKey[testKey.Length-1] != 'c')
                                    {
                                        // Plain codes are replaced by their base melody; a, b and
                                        // c variants keep their own code as key.
                                        lkey = altrow.Wysie;
                                    }
                                    if (AlternatiefDictionary.Keys.Contains(lkey) == false)
                                    {
                                        AlternatiefDictionary.Add(lkey, label);
                                    }
                            }
                            
                        }
                        catch(Exception ex)
                        {

                            // A failing lookup is logged and that code is skipped; the other
                            // alternatives are still processed.
                            ssEventLog.logerror(ex, CurrentDirectory);
                            
                            
                        }
                    }

                   
                }  

            }
            // Sorted by label with culture-aware string comparison, then added in that order to a
            // new dictionary that the combo box enumerates.
            List<KeyValuePair<string, string>> myList = AlternatiefDictionary.ToList();

            myList.Sort((firstPair, nextPair) =>
            {
                return firstPair.Value.CompareTo(nextPair.Value);
            }
            );

            Dictionary<string, string> sortedList = new Dictionary<string, string>();

            foreach (var item1 in myList)
            {
                sortedList.Add(item1.Key, item1.Value);
            }

            return sortedList;
        }

        /// <summary>
        /// Builds choices from a collection name and verse code without row lookups or sorting.
        /// Only "PS" reads ALternatiewe; the other collection names leave it null, so only
        /// SelectedVers is listed. Here the letter is replaced wherever it occurs, 'h' gives
        /// "Hallelujah ", and an empty code becomes the label "Psalm ".
        /// </summary>
        public Dictionary<string, string> GetAlternatiewe(string Collection, string SelectedVers)
        {

            Dictionary<string, string> AlternatiefDictionary = new Dictionary<string, string>();
            List<string> altList = new List<string>();
            string Alternatiewe = null;
            

            switch (Collection)
            {
                case "PS":
                    // When no PS row matches, FirstOrDefault returns null and reading ALternatiewe
                    // throws, which this method does not catch.
                    Alternatiewe = _MelodieDB.PS_listpsvm.FirstOrDefault(x => x.PS == SelectedVers).ALternatiewe;
                    break;
                case "SB":
                    break;
                case "LB":
                    break;
                case "GS":
                    break;


            }

            if (Alternatiewe != null)
            {
                Alternatiewe = Alternatiewe.Replace(",", "");
                altList = Alternatiewe.Split(' ').ToList();

            }

            altList.Insert(0, SelectedVers);

            foreach (string alt in altList)
            {

                string label = "";
                if (alt.Contains('s'))
                {
                    label = alt.Replace("s", "Skrifberyming ");
                }
                else if (alt.Contains('l'))
                {
                    label = alt.Replace("l", "Liedboek ");
                }
                else if (alt.Contains('h'))
                {
                    label = alt.Replace("h", "Hallelujah ");
                }
                else
                {
                    label = alt.Insert(0, "Psalm ");
                }

                // Duplicate codes give duplicate labels, so checking the labels also keeps Add
                // from throwing on a repeated key.
                if (AlternatiefDictionary.Values.Contains(label) == false)
                {
                    AlternatiefDictionary.Add(alt, label);
                }

            }

            return AlternatiefDictionary;

        }
        /// <summary>
        /// Appends the highlighted verse text; the same verse can be added more than once so it
        /// plays again. With nothing highlighted, SelectedItem is null and the exception is logged.
        /// </summary>
        private void VerseAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string addvalue = VerseListAvalible.SelectedItem.ToString();
                this.verseListSelected.Items.Add(addvalue);
                this.verseListSelected.SelectedIndex = 0;

                ReadyToTest();
            }
            catch (Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }


        }

        /// <summary>
        /// Items.Remove takes the first equal entry, so with duplicates an earlier copy is removed
        /// rather than the highlighted one.
        /// </summary>
        private void VerseRemove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.verseListSelected.SelectedItem == null)
                    return;

                string removevalue = this.verseListSelected.SelectedItem.ToString();

                this.verseListSelected.Items.Remove(removevalue);

                ReadyToTest();
            }
            catch (Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }

        }

        /// <summary>
        /// An empty selection makes ReadyToTest hide the save grid and leave the preview list
        /// empty.
        /// </summary>
        private void VerseClear_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.verseListSelected.Items.Clear();

                ReadyToTest();
            }
            catch(Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }

        }

        /// <summary>
        /// Handles a melody choice: stops wplayer, sets which recording styles are offered, then
        /// rebuilds the playlist unless the label is marked "(Met kiepie reg)".
        /// </summary>
        private void cbMelodie_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                wplayer.controls.stop();

                // When the list is cleared, SelectedItem is null and unboxing it throws; the empty
                // catch swallows that, along with a failing row lookup.
                KeyValuePair<string,string> item = (KeyValuePair<string,string>)this.cbMelodie.SelectedItem;
                string melodie = item.Key;
                PSDBViewModel row = _MelodieDB.GetDataRow(melodie);
                // With a null row, setRadioButtons has already collapsed all four buttons when it
                // throws, so none stay visible.
                setRadioButtons(row, melodie);
            }
            catch
            { }


            if (cbMelodie.SelectedItem == null)
                return;

            if (((KeyValuePair<string,string>)cbMelodie.SelectedItem).Value.Contains("(Met kiepie reg)"))
            {
                MessageBox.Show("Gekiesde melodie is nie beskikbaar nie");
                return;
            }

            SetOpname();
            ReadyToTest();

          


        }

        private void SetOpname()
        {
        }

        /// <summary>
        /// Any recording choice change rebuilds the playlist and preview.
        /// </summary>
        private void cbOpname_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ReadyToTest();
        }

        /// <summary>
        /// Central rebuild called after every relevant change: it clears the preview and hides the
        /// save grid, then rebuilds both only when verses, a melody and a recording style are all
        /// chosen.
        /// </summary>
        public void ReadyToTest()
        {
            try
            {
                // Guards calls that arrive before the list element exists, such as checkbox or
                // radio events raised during InitializeComponent.
                if (this.lbkistSpeelList == null)
                {
                    return;
                }

                this.lbkistSpeelList.Items.Clear();
                this.gridSave.Visibility = Visibility.Hidden;

                // Needs at least one chosen verse, a selected melody and one of the four style
                // buttons checked; otherwise the preview stays empty.
                if (verseListSelected.Items.Count == 0 || cbMelodie.SelectedIndex == -1 ||
                    (rbBM.IsChecked != true && rbjvdh.IsChecked != true &&
                     rbHO.IsChecked != true && rbKO.IsChecked != true))
                    return;

                // Must run before BuildPlayItem, because it sets playHalf, which getCurrentlit
                // copies into the preview item.
                LoadPlayerPlaylist();
                this.gridSave.Visibility = Visibility.Visible;
                MyPlayer.Visibility = Visibility.Visible;
                BuildPlayItem();
            }
            catch(Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        /// <summary>
        /// Builds the single preview entry from getCurrentlit. It is added only when the recording
        /// folder holds the melody's "s.mp3" or, failing that, its "z.mp3"; otherwise the list
        /// stays empty. A null litergi throws here, and ReadyToTest logs it.
        /// </summary>
        private void BuildPlayItem()
        {
            this.lbkistSpeelList.Items.Clear();

            litergi lit = getCurrentlit();


            listboxItemExtended itemEx = new listboxItemExtended();

            string Melodie = lit.Melodie;
            string opname = lit.Opname;

            // The folder checked here is the "Begeleiding\<style>" value from getCurrentlit, not
            // the folder LoadPlayerPlaylist uses.
            bool check = SytaNor.ssGetter.CheckFileExist(opname, Melodie + "s.mp3", CurrentDirectory);

            if (!check)
            {
                check = SytaNor.ssGetter.CheckFileExist(opname, Melodie + "z.mp3", CurrentDirectory);
            }

            if (check)
            {
                itemEx.ParentType = "KitsSing";
                itemEx.ItemHeading = lit.previewDisplay;
                itemEx.lit = lit;
                this.lbkistSpeelList.Items.Add(itemEx);
                itemEx.PreLoadLit(lit, CurrentDirectory);
            }

        }

        /// <summary>
        /// Builds the display text → file path dictionary that TestpPlayer plays. The intro file
        /// "i", one "v" file per verse and the closing "s" file all come from the same melody
        /// folder. Any failure, such as no song selected, is logged and TestpPlayer keeps its
        /// previous playlist.
        /// </summary>
        private void LoadPlayerPlaylist()
        {
            try
            {


                string localhymn = selectedItem.PS;
                KeyValuePair<string, string> selectedhymn = (KeyValuePair<string, string>)this.cbMelodie.Items[cbMelodie.SelectedIndex];

                string MelodieHymn = selectedhymn.Key;

                // "ixvevio" serves both the Huisorrel and Kerkorrel buttons; only Van der Ham and
                // BM pick their own folder.
                string opname = "ixvevio";

                // The BM check comes last, so it wins if both buttons report checked.
                if (rbjvdh.IsChecked == true) { opname = "jvdh"; }
                if (rbBM.IsChecked == true) { opname = "BM"; }

                // IsChecked.Value throws if a checkbox is in the indeterminate state.
                bool playIntro = this.cbplayIntro.IsChecked.Value;
                bool playEnd = this.cbplayEnd.IsChecked.Value;
                List<string> listVerses = this.verseListSelected.Items.OfType<string>().ToList();
                // Any selected verse containing "Halwe" sets playHalf, not only the last one, yet
                // the closing entry is always the last verse.
                List<string> halfVerse = listVerses.Where(r => r.Contains("Halwe")).ToList();
                if (halfVerse.Count > 0)
                {
                    playHalf = true;
                }
                else
                {
                    playHalf = false;
                }

                // Drops everything up to the first space; with no space IndexOf gives -1, so
                // Remove(0, 0) leaves the text as it is.
                localhymn = localhymn.Remove(0, localhymn.IndexOf(" ") + 1);

                // Keys are the display text; a verse picked again gets its place in the list after
                // its name, so it plays again, as in the service.
                System.Collections.Generic.Dictionary<string, string> playlist = new System.Collections.Generic.Dictionary<string, string>();

                if (playIntro == true)
                {
                    // The intro entry is named after the song's PSDisplay text.
                    playlist.Add(this.selectedItem.PSDisplay + " inleiding", CurrentDirectory + "\\singsaamDB\\" + opname + "\\" + MelodieHymn + "i.mp3");
                }



                // Every selected verse plays the "v" file, except the last one when a half verse
                // is chosen or "Speel slot" is ticked: it is then queued as the closing "s" file.
                for (int cint = 0; cint < (verseListSelected.Items.Count - (playHalf || playEnd ? 1 : 0)); cint++)
                {
                    string vers = verseListSelected.Items[cint].ToString();

                    // The replacements turn a "p023" style code into "Psalm 23"; "Vers 2" entries
                    // contain no "p" and pass unchanged.
                    string displayVers = vers.Replace("p", "Psalm ");
                    displayVers = displayVers.Replace("Psalm 00", "Psalm ");
                    displayVers = displayVers.Replace("Psalm 0", "Psalm ");
                    // Example: verses "Vers 1", "Vers 2", "Vers 1" with no end give keys "Vers 1",
                    // "Vers 2" and "Vers 1 (3)", all pointing to the same "v" file.
                    playlist.Add(playlist.ContainsKey(displayVers) ? displayVers + " (" + (cint + 1) + ")" : displayVers, CurrentDirectory + "\\singsaamDB\\" + opname + "\\" + MelodieHymn + "v.mp3");
                }
                if (playHalf)
                {
                    string vers = verseListSelected.Items[verseListSelected.Items.Count - 1].ToString();

                    string displayVers = vers.Replace("p", "Psalm ");
                    displayVers = displayVers.Replace("Psalm 00", "Psalm ");
                    displayVers = displayVers.Replace("Psalm 0", "Psalm ");


                    // With a half verse the closing entry still uses the "s" file, e.g. "Vers 3
                    // (Halwe Vers) & Slot"; PreLoadLit uses the "h" file in this case.
                    playlist.Add(displayVers + " & Slot", CurrentDirectory + "\\singsaamDB\\" + opname + "\\" + MelodieHymn + "s.mp3");
                }
                else
                {
                    if (playEnd)
                    {
                        string vers = verseListSelected.Items[verseListSelected.Items.Count - 1].ToString();

                        string displayVers = vers.Replace("p", "Psalm ");
                        displayVers = displayVers.Replace("Psalm 00", "Psalm ");
                        displayVers = displayVers.Replace("Psalm 0", "Psalm ");

                        playlist.Add(displayVers + " & Slot", CurrentDirectory + "\\singsaamDB\\"  + opname + "\\" + MelodieHymn + "s.mp3");
                    }

                }

                // Replaces TestpPlayer's playlist with the entries built above.
                TestpPlayer.PopulatePlaylist(playlist);

            }
            catch (Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }



        }



        /// <summary>
        /// Shows only the style buttons for which the melody has a recording field. A melody ending
        /// in 'a' uses the *a fields, 'b' and 'c' their own, and any other ending uses the plain
        /// fields. JvdH is only offered for plain melodies, and BM only for plain and 'a'.
        /// IsChecked is left as it is, so a collapsed button that was checked still counts in
        /// ReadyToTest.
        /// </summary>
        private void setRadioButtons(PSDBViewModel row, string Melodie)
        {
            rbHO.Visibility = Visibility.Collapsed;
            rbKO.Visibility = Visibility.Collapsed;
            rbBM.Visibility = Visibility.Collapsed;
            rbjvdh.Visibility = Visibility.Collapsed;

            if (Melodie[Melodie.Length - 1] == 'a')
            {
                if (row.Huisorrela != "")
                {
                    rbHO.Visibility = Visibility.Visible;
                }

                if (row.Kerkorrela != "")
                {
                    rbKO.Visibility = Visibility.Visible;
                }

                if (row.BMa != "")
                {
                    rbBM.Visibility = Visibility.Visible;
                }
            }
            else if (Melodie[Melodie.Length - 1] == 'b')
            {
                if (row.Huisorrelb != "")
                {
                    rbHO.Visibility = Visibility.Visible;
                }

                if (row.Kerkorrelb != "")
                {
                    rbKO.Visibility = Visibility.Visible;
                }
            }
            else if (Melodie[Melodie.Length - 1] == 'c')
            {
                if (row.Huisorrelc != "")
                {
                    rbHO.Visibility = Visibility.Visible;
                }

                if (row.Kerkorrelc != "")
                {
                    rbKO.Visibility = Visibility.Visible;
                }
            }
            else
            {
                if (row.Huisorrel != "")
                {
                    rbHO.Visibility = Visibility.Visible;
                }

                if (row.Kerkorrel != "")
                {
                    rbKO.Visibility = Visibility.Visible;
                }

                if (row.BM != "")
                {
                    rbBM.Visibility = Visibility.Visible;
                }

                if (row.JvdH != "")
                {
                    rbjvdh.Visibility = Visibility.Visible;
                }
            }
        }


        /// <summary>
        /// Collects the UI choices into a litergi: song text, resolved melody, recording folder,
        /// intro, end and half flags, chosen verses, display text, volume and speed. Any failure is
        /// logged and null is returned.
        /// </summary>
        private litergi getCurrentlit()
        {
            try
            {
                litergi lit = new litergi();



                lit.LiedIndex = "Lied  : ";
                string ps = "";



                // Song text comes from the first visible list in the order PS, new SB, old SB,
                // Liedboek, Gesange; with none visible it stays empty.
                if (cbPSList.Visibility == System.Windows.Visibility.Visible)
                {
                    ps = cbPSList.Text;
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


                KeyValuePair<string,string> item = (KeyValuePair<string,string>)cbMelodie.SelectedItem;
                string melodie = item.Key;

                // Variant codes ending in a, b or c, and "h444", are used as chosen.
                if(melodie[melodie.Length-1] == 'a' || melodie[melodie.Length - 1] == 'b' || melodie[melodie.Length - 1] == 'c')
                {
                    lit.Melodie = melodie;
                }
                else if(melodie == "h444")
                {
                    lit.Melodie = melodie;
                }
                else
                 {
                    // Follows the Wysie chain while a row's Huisorrel is "e"; e.g. code x1 whose
                    // row has "e" and Wysie x2, and x2's row has another value and Wysie x3, gives
                    // x3. The chain must reach such a row, and every code on it needs a row.
                    bool found=false;

                    do
                    {
                        PSDBViewModel row = _MelodieDB.GetDataRow(melodie);
                        if (row.Huisorrel == "e")
                        {
                            melodie = row.Wysie;
                        }
                        else
                        {
                            lit.Melodie = row.Wysie;
                            found = true;
                        }
                    }
                    while (found == false);

                 }





                // Later checks override earlier ones (KO, then jvdh, then BM); PreLoadLit derives
                // its list type from substrings of these names.
                string opname = "Huisorrel";

                if (rbKO.IsChecked == true)
                {
                    opname = "Kerkorrel";
                }

                if (rbjvdh.IsChecked == true)
                {
                    opname = "JoopvanderHam";
                }

                if (rbBM.IsChecked == true)
                {
                    opname = "BybleMedia";
                }


                // The recording folder here is "Begeleiding\" plus the style name, while
                // LoadPlayerPlaylist uses the folder names "ixvevio", "jvdh" and "BM".
                lit.Opname = "Begeleiding\\" + opname;
                // IsChecked.Value throws if a checkbox is indeterminate.
                lit.PlayIntro = cbplayIntro.IsChecked.Value;
                lit.PlaySlot = cbplayEnd.IsChecked.Value;

                lit.PlayHalf = playHalf;


                // The same list of strings becomes lit.verseList.
                List<string> selectedVerses = this.verseListSelected.Items.OfType<string>().ToList();


                lit.verseList = selectedVerses;

                string verses = "";
                foreach (string s in selectedVerses)
                {
                    // Keeps the text after the first space: "Vers 1" and "Vers 3 (Halwe Vers)"
                    // give "1, 3 (Halwe Vers)" once the trailing ", " is cut. With no verses,
                    // Remove(-2) throws and null is returned.
                    string vs = s.Remove(0, s.IndexOf(' ') + 1);
                    verses = verses + vs + ", ";
                }
                verses = verses.Remove(verses.Length - 2);
                lit.displayverse = verses;
                lit.previewDisplay = lit.Ps + " : " + verses;
                // Volume and speed are taken from TestpPlayer, so the preview uses the test
                // player's current settings.
                lit.volume = TestpPlayer.Volume;
                lit.speed = TestpPlayer.Speed;
                
                return lit;
            }
            catch(Exception ex)
                {
                    ssEventLog.logerror(ex, CurrentDirectory);
                    return null;
                    }
        }

        /// <summary>
        /// Each SelectedIndex of -1 fires that list's selection handler; rbHO becomes the default
        /// recording style again.
        /// </summary>
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            this.cbPSList.SelectedIndex = -1;
            this.cbLiedBoekList.SelectedIndex = -1;
            this.cbSBOldList.SelectedIndex = -1;
            this.cbSBNewList.SelectedIndex = -1;
            this.cbGesangeList.SelectedIndex = -1;
            this.cbMelodie.SelectedIndex = -1;
            this.rbHO.IsChecked = true;
        }

        /// <summary>
        /// Adds a verse on double-click only when the click landed inside an item, judged by the
        /// clicked element's visual parent, so double-clicks on the scrollbar or empty space are
        /// ignored.
        /// </summary>
        private void VerseListAvalible_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
            DependencyObject dep = VisualTreeHelper.GetParent((DependencyObject)e.OriginalSource);

            Type parentType = dep.GetType();

            if (parentType == typeof(ListBoxItem) || parentType == typeof(GridViewRowPresenter) || parentType == typeof(ContentPresenter))
            {
                string addvalue = VerseListAvalible.SelectedItem.ToString();
                this.verseListSelected.Items.Add(addvalue);
                this.verseListSelected.SelectedIndex = 0;

                ReadyToTest();
            }
            }
            catch(Exception ex)
{
             ssEventLog.logerror(ex, CurrentDirectory);
}
        }

        /// <summary>
        /// Returns the shared litList object itself.
        /// </summary>
        public IEnumerable GetItemSource()
        {
            return litList;
        }

        /// <summary>
        /// Routes a tab button by its Name. Every tab resets all tab looks and clears all panels
        /// first, so a switch always starts with no song, melody or verses; a name not listed
        /// leaves everything reset.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string name = ((Button)sender).Name.ToString();
                resetButtons();
                resetPanels();




                // Highlight settings for the chosen tab: no bottom border and no top margin,
                // unlike the default in resetButtons.
                SolidColorBrush selectedscb = new SolidColorBrush(Color.FromRgb(Convert.ToByte(255), Convert.ToByte(255), Convert.ToByte(136)));
                Thickness selectedBT = new Thickness(2, 2, 2, 0);
                Thickness selectedMarg = new Thickness(0, 0, 2, 0);
                switch (name)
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
                }

             }
            catch(Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }
            

           
        }
        /// <summary>
        /// Returns the page to its empty state: hides the lists, unticks the word checkbox, clears
        /// the selections (each fires its handler with -1), hides steps four to six, the player and
        /// the save grid, and selects rbHO.
        /// </summary>
        private void resetPanels()
        {
            try
            { 
            cbPSList.Visibility = Visibility.Hidden;
            cbSBOldList.Visibility = Visibility.Hidden;
            cbSBNewList.Visibility = Visibility.Hidden;
            cbLiedBoekList.Visibility = Visibility.Hidden;
            cbGesangeList.Visibility = Visibility.Hidden;
            cbww.IsChecked = false;
            kieswoordeBlock.Visibility = Visibility.Collapsed; 


            cbPSList.SelectedIndex = -1;
            cbSBOldList.SelectedIndex = -1;
            cbSBNewList.SelectedIndex = -1;
            cbLiedBoekList.SelectedIndex = -1;
            cbGesangeList.SelectedIndex = -1;

            StepFour.Visibility = Visibility.Hidden;
            VerseListAvalible.ItemsSource = null;
            // verseListSelected is filled through Items, so this does not empty it; the next song
            // choice clears it.
            verseListSelected.ItemsSource = null;

            Stepfive.Visibility = Visibility.Hidden;
            

            // Setting the melody source to null clears cbMelodie; its handler swallows the
            // resulting null selection.
            cbMelodie.ItemsSource = null;

            Stepsix.Visibility = Visibility.Hidden;

            rbHO.IsChecked = true;


            MyPlayer.Visibility = Visibility.Hidden;
            gridSave.Visibility = Visibility.Hidden;
            }
            catch(Exception ex)
            {
                    ssEventLog.logerror(ex, CurrentDirectory);
            }
        }
        /// <summary>
        /// Shows only the Liedboek list; the tab keeps the default look set by resetButtons.
        /// </summary>
        private void switchtabLb(SolidColorBrush selectedscb, Thickness selectedBT, Thickness selectedMarg)
        {
            try
            {


                cbLiedBoekList.Visibility = Visibility.Visible;
            }
            catch(Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        /// <summary>
        /// Shows only the Gesange list; the tab keeps its default look.
        /// </summary>
        private void switchtabG(SolidColorBrush selectedscb, Thickness selectedBT, Thickness selectedMarg)
        {
            try
            {
               

                cbGesangeList.Visibility = Visibility.Visible;
            }
            catch(Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }
        }
        /// <summary>
        /// Highlights the parent tabSb with large text and the old-SB sub-tab, then shows the
        /// sub-tab strip and the old list.
        /// </summary>
        private void switchtabSBold(SolidColorBrush selectedscb, Thickness selectedBT, Thickness selectedMarg)
        {
            try
            {
                this.tabSb.Background = selectedscb;
                this.tabSb.BorderThickness = selectedBT;
                this.tabSb.FontSize = 30;
                this.tabSb.Margin = selectedMarg;

                this.tabSBold.Background = selectedscb;
                this.tabSBold.BorderThickness = selectedBT;
                this.tabSBold.FontSize = 15;
                this.tabSBold.Margin = selectedMarg;
                this.GridSb.Visibility = Visibility.Visible;
                this.cbSBOldList.Visibility = Visibility.Visible;
            }
            catch(Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }
        }
        /// <summary>
        /// Same as the old-SB switch, but highlights the new-SB sub-tab and shows the new list.
        /// </summary>
        private void switchtabSBnew(SolidColorBrush selectedscb, Thickness selectedBT, Thickness selectedMarg)
        {
            try
            { 
                this.tabSb.Background = selectedscb;
                this.tabSb.BorderThickness = selectedBT;
                this.tabSb.FontSize = 30;
                this.tabSb.Margin = selectedMarg;

                this.tabSBnew.Background = selectedscb;
                this.tabSBnew.BorderThickness = selectedBT;
                this.tabSBnew.FontSize = 15;
                this.tabSBnew.Margin = selectedMarg;
                this.GridSb.Visibility = Visibility.Visible;
                this.cbSBNewList.Visibility = Visibility.Visible;
            }
            catch(Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }
        }
        /// <summary>
        /// Opening the parent Skrifberyming tab takes the same steps as the old-SB sub-tab, so the
        /// old list is shown by default.
        /// </summary>
        private void switchtabSb(SolidColorBrush selectedscb, Thickness selectedBT, Thickness selectedMarg)
        {
            try
            { 
                this.tabSb.Background = selectedscb;
                this.tabSb.BorderThickness = selectedBT;
                this.tabSb.FontSize = 30;
                this.tabSb.Margin = selectedMarg;

                this.tabSBold.Background = selectedscb;
                this.tabSBold.BorderThickness = selectedBT;
                this.tabSBold.FontSize = 15;
                this.tabSBold.Margin = selectedMarg;
                this.GridSb.Visibility = Visibility.Visible;
                this.cbSBOldList.Visibility = Visibility.Visible;
            }
            catch(Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        /// <summary>
        /// Highlights the Psalm tab and shows its list.
        /// </summary>
        private void switchtabPS(SolidColorBrush selectedscb, Thickness selectedBT, Thickness selectedMarg)
        {
            try
            { 
                this.tabPs.Background = selectedscb;
                this.tabPs.BorderThickness = selectedBT;
                this.tabPs.FontSize = 30;
                this.tabPs.Margin = selectedMarg;
                this.cbPSList.Visibility = Visibility.Visible; 
            }
            catch(Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }

        }
        /// <summary>
        /// Restores every tab's default look; the two SB sub-tabs use a smaller font, and the
        /// sub-tab strip is hidden until an SB tab is chosen.
        /// </summary>
        private void resetButtons()
        {
            try
            { 
            SolidColorBrush scb = new SolidColorBrush(Color.FromRgb(Convert.ToByte(221), Convert.ToByte(221), Convert.ToByte(221)));
            Thickness BT = new Thickness(1);
            Thickness Marg = new Thickness(0, 5, 2, 0);

            this.tabPs.Background = scb;
            this.tabPs.BorderThickness = BT;
            this.tabPs.FontSize = 15;
            this.tabPs.Margin = Marg;

            this.tabSb.Background = scb;
            this.tabSb.BorderThickness = BT;
            this.tabSb.FontSize = 15;
            this.tabSb.Margin = Marg;

            this.tabSBnew.Background = scb;
            this.tabSBnew.BorderThickness = BT;
            this.tabSBnew.FontSize = 10;
            this.tabSBnew.Margin = Marg;

            this.tabSBold.Background = scb;
            this.tabSBold.BorderThickness = BT;
            this.tabSBold.FontSize = 10;
            this.tabSBold.Margin = Marg;

            this.GridSb.Visibility = Visibility.Hidden;

            }
            catch(Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }

        }

        private void cbGesangeList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

       

        private void cbPSList_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

    

        /// <summary>
        /// Builds the current litergi, writes its file list through PreLoadLit and gives
        /// kistSpeelPlayer one "Playing" entry pointing to that list before starting play. A null
        /// litergi from getCurrentlit makes PreLoadLit throw, which is logged.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                litergi lit = getCurrentlit();

                string Preload = PreLoadLit(lit, CurrentDirectory);

                this.kistSpeelPlayer.PopulatePlaylist(new Dictionary<string, string> { {"Playing", Preload } });
                PlayPlayer();
            }
            catch(Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        /// <summary>
        /// Disables the step panels before starting, so choices can't change during playback; if
        /// play throws, the panels stay disabled until SetcurrentCommand reports a stop.
        /// </summary>
        public void PlayPlayer()
        {
            try 
            { 
            disablepage();
            kistSpeelPlayer.play();
            }
            catch(Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }

        }

        /// <summary>
        /// Mirror of enablepage; both must list the same panels.
        /// </summary>
        private void disablepage()
        {
            step1.IsEnabled = false;
            Stepthree.IsEnabled = false;
            StepFour.IsEnabled = false;
            GridSb.IsEnabled = false;
            Stepfive.IsEnabled = false;
            Stepsix.IsEnabled = false;
            StepsixAndAHalf.IsEnabled = false;

        }
            private void enablepage()
        {
            step1.IsEnabled = true;
            Stepthree.IsEnabled = true;
            StepFour.IsEnabled = true;
            GridSb.IsEnabled = true;
            Stepfive.IsEnabled = true;
            Stepsix.IsEnabled = true;
            StepsixAndAHalf.IsEnabled = true;
        }

        /// <summary>
        /// Uses the same folder rules as LoadPlayerPlaylist with an upper-cased melody code, and
        /// returns whatever ssGetter.getdemoLitURL gives for the "Pitatron" type.
        /// </summary>
        private string GetCurrentURL()
        {
            KeyValuePair<string,string> item = (KeyValuePair<string,string>)cbMelodie.SelectedItem;
            string melodie = item.Key.ToUpper();


            string opname = "ixvevio";
            if (rbjvdh.IsChecked == true) { opname = "jvdh"; }
            if (rbBM.IsChecked == true) { opname = "BM"; }

            string url = opname;

            melodie = SytaNor.ssGetter.getdemoLitURL(melodie, url, CurrentDirectory, "Pitatron");


            

            return melodie;
        }

        /// <summary>
        /// Stops only wplayer; errors are logged.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            try
            {
                wplayer.controls.stop();

            }
            catch(Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        /// <summary>
        /// Saves the current melody as the favourite for the selected song; with no melody
        /// selected, unboxing the null item throws out of this handler.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            KeyValuePair<string,string> item = (KeyValuePair<string,string>)cbMelodie.SelectedItem;
            string melodie = item.Key;

            _MelodieDB.updatefavorite(selectedItem.PS, melodie);
        }

        void wplayer_PlayStateChange(int NewState)
        {
        }

        private void TestpPlayer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Binds the song lists to the catalogue, passes it to the concordance panel and takes its
        /// word dictionary. Each call adds another kkshow subscription, so calling it twice runs
        /// the handler twice per event.
        /// </summary>
        internal void SetMelodieDB(MelodieDB _MelodieDB)
        {
            this._MelodieDB = _MelodieDB;

            // The catalogue loads no Gesange, so cbGesangeList stays empty.
            cbPSList.ItemsSource = _MelodieDB.PS_listpsvm;
            cbSBOldList.ItemsSource = _MelodieDB.SB_old_listpsvm;
            cbSBNewList.ItemsSource = _MelodieDB.SB_listpsvm;
            cbLiedBoekList.ItemsSource = _MelodieDB.LB_listpsvm;

            kkshow.SetMelodieDB(_MelodieDB);


            WoordeDic = _MelodieDB.PS_Woorde;

            kkshow.PropertyChanged += kkshow_PropertyChanged;

        }

        /// <summary>
        /// Takes a song and verse from the concordance. The first character of PropertyName picks
        /// the collection, the text between position 3 and the first ":" is the song, and the text
        /// after ":" is the verse; e.g. "Pab12:3" selects Psalm PS "12" with verse "3".
        /// </summary>
        void kkshow_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
             

            string pick = e.PropertyName;
            string hymn = pick.Remove(0, 3);
            hymn = hymn.Remove(hymn.IndexOf(":"));
            string vers = pick.Substring(pick.IndexOf(":") + 1);



            if (pick[0] == 'P')
            {
                // The tab switch resets the page, and selecting the song clears the chosen verses,
                // so the verse is added only after the song is selected.
                Button_Click(tabPs, new RoutedEventArgs());
                for (int i = 0; i < cbPSList.Items.Count; i++)
                {
                    string psname = ((PSDBViewModel)cbPSList.Items[i]).PS.ToString();

                    if (psname == hymn)
                    {
                        cbPSList.SelectedIndex = i;
                        break;
                    }
                }
            }
            if (pick[0] == 'S')
            {
                Button_Click(tabSBnew, new RoutedEventArgs());

                // For "S", only the part before "/" is kept and prefixed: "12/5" gives "S12".
                hymn = "S" + hymn.Remove(hymn.IndexOf("/"));

                for (int i = 0; i < cbSBNewList.Items.Count; i++)
                {
                    string psname = ((PSDBViewModel)cbSBNewList.Items[i]).PS.ToString();

                    if (psname == hymn)
                    {
                        cbSBNewList.SelectedIndex = i;
                        break;
                    }
                }
            }
            // The verse is added even when no song matched, leaving a verse with no song selected.
            verseListSelected.Items.Add("Vers " + vers);


            ((ssKonkordansie.ssKkdansie)sender).Visibility = Visibility.Collapsed;


            ReadyToTest();
            
        }

        /// <summary>
        /// Same action as Button_Click_3: stores the selected melody as the song's favourite.
        /// </summary>
        private void btnsetFavorate_Click(object sender, RoutedEventArgs e)
        {
            KeyValuePair<string, string> item = (KeyValuePair<string, string>)cbMelodie.SelectedItem;
            string melodie = item.Key;
            _MelodieDB.updatefavorite(selectedItem.PS, melodie);
        }

        /// <summary>
        /// Must be called before any path building or error logging relies on CurrentDirectory.
        /// </summary>
        internal void SetCurrentDirectory(string CurrentDirectory)
        {
            this.CurrentDirectory = CurrentDirectory;
            
        }

        /// <summary>
        /// Stops wplayer only, not kistSpeelPlayer; failures are ignored.
        /// </summary>
        public void StopPlay()
        {
            try { this.wplayer.controls.stop(); }
            catch { }
        }

        /// <summary>
        /// Exchanges two entries in place; both indices must be within the list.
        /// </summary>
        private static void Swap(IList<litergi> list, int indexA, int indexB)
        {
            litergi tmp = list[indexA];
            list[indexA] = list[indexB];
            list[indexB] = tmp;
        }

        /// <summary>
        /// Keeps the caller's list object itself, not a copy.
        /// </summary>
        internal void SetItemSource(List<litergi> list)
        {

            litList = list;


        }

        /// <summary>
        /// Empties the shared list in place, so the caller's list is emptied too.
        /// </summary>
        internal void clearControl()
        {
            try
            {
                if (litList != null)
                {
                    litList.Clear();
                }
            }
            catch(Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        /// <summary>
        /// Caps the concordance panel at this control's height before showing it.
        /// </summary>
        private void tabkk_Click(object sender, RoutedEventArgs e)
        {
            this.kkshow.MaxHeight = ActualHeight;
           
            kkshow.Visibility = Visibility.Visible; 
        }

        /// <summary>
        /// Shows the word checkbox and allows Liedboek alternatives; melody lists built earlier are
        /// not rebuilt.
        /// </summary>
        internal void ActivateKonkordansie()
        {
            cbww.Visibility = Visibility.Visible;
            showLB = true;
        }

        private void popup_Opened(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Ticking the checkbox fills the word panels for the selected song; it needs a song to be
        /// selected.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            populateWoords();
        }

        /// <summary>
        /// Builds a lookup code from the song's Woorde and shows one ssDisplay per WoordeDic entry
        /// whose key contains it, in key order. Non-'s' codes are padded to three digits: "5" →
        /// "p005", "23" → "p023". 's' codes lose every 's', pad the number before "-" to two digits
        /// and keep the suffix: "s5-1" → "s05-1".
        /// </summary>
        public void populateWoords()
        {
            kieswoordeBlock.Visibility = Visibility.Visible;
            
            string ps = selectedItem.Woorde.ToLower();
            string newPS;
            // An empty Woorde makes ps[0] throw, and this method has no catch.
            if (ps[0] != 's')
            {
                if (ps.Length == 1)
                {
                    ps = "00" + ps;

                }
                else if (ps.Length == 2)
                {
                    ps = "0" + ps;
                }

                newPS = "p" + ps;
            }
            else
            {
                string nommer = ps.Replace("s", ""); ;
                // An 's' code must contain "-", or Remove(-1) throws.
                nommer = nommer.Remove(nommer.IndexOf("-"));
                if (nommer.Length == 1)
                {
                    nommer = "0" + nommer;

                }
                string suffix = ps.Substring(ps.IndexOf("-"));

                newPS = "s" + nommer + suffix;
            }
            var items = from w in WoordeDic
                        where w.Key.Contains(newPS)
                        select w;

            kieswoorde.Children.Clear();
            foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<string>> i in items.OrderBy(o => o.Key))
            {
                ssDisplay dis = new ssDisplay();
                dis.SetWords(i.Key, i.Value);
                dis.SetHeading(i.Key);
                dis.SetParent(this);
                kieswoorde.Children.Add(dis);
            }
        }
        /// <summary>
        /// Word lists keyed by section code; set from the catalogue in SetMelodieDB.
        /// </summary>
        public Dictionary<string, List<string>> WoordeDic { get; set; }
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            kieswoordeBlock.Visibility = Visibility.Collapsed;
        }

        private void VerseListAvalible_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            
            
            
        }

        /// <summary>
        /// Adds the text after the first ":" as a verse, e.g. "p023:4" gives "Vers 4"; with no ":"
        /// the whole key is used.
        /// </summary>
        internal void setClick(string key)
        {

            string vers = key.Remove(0, key.IndexOf(":")+1);

            verseListSelected.Items.Add("Vers " + vers);

            ReadyToTest();
        }

        /// <summary>
        /// Turns a litergi into an ordered file list and returns what ssSetter.createTmpList makes
        /// of it. Without the melody's "s" file only the "z" file is queued. Example with the "s"
        /// file present, intro on and three verses: PlaySlot gives i, v, v, s, and PlayHalf gives
        /// i, v, v, h instead. The list type depends on the recording folder name.
        /// </summary>
        public string PreLoadLit(litergi lit, string CurrentDirectory)
        {
         


            string Ps = lit.Ps;
            string Melodie = lit.Melodie;
            string opname = lit.Opname;
            bool playIntro = lit.PlayIntro;
            bool playSlot = lit.PlaySlot;
            bool playHalf = lit.PlayHalf;



  

            // Removes the text up to the first space; with no space nothing is removed.
            Ps = Ps.Remove(0, Ps.IndexOf(" ") + 1);


            // Keeps the text after the first space of the melody; codes without a space are used
            // whole.
            string melodieKey = Melodie.Substring(Melodie.IndexOf(' ') + 1);

            List<string> fingermusiek = new List<string>();

            // Without an "s" file only the "z" file is queued, with no intro or verses; otherwise
            // intro, then every verse as "v", except the last as "h" when PlayHalf is set, else as
            // "s" when PlaySlot is set.
            bool check = SytaNor.ssGetter.CheckFileExist(opname, melodieKey + "s.mp3", CurrentDirectory);

            if (!check)
            {


                fingermusiek.Add(CurrentDirectory + "\\singsaamDB\\"+  opname + "\\" + melodieKey + "z.mp3");

            }
            else
            {
                if (playIntro)
                {
                    fingermusiek.Add(CurrentDirectory + "\\singsaamDB\\" + opname + "\\" + melodieKey + "i.mp3");
                }



                for (int cint = 0; cint < (lit.verseList.Count - (playHalf || playSlot ? 1 : 0)); cint++)
                {
                    string vers = lit.verseList[cint].ToString();


                    fingermusiek.Add(CurrentDirectory + "\\singsaamDB\\" + opname + "\\" + melodieKey + "v.mp3");
                }
                if (playHalf)
                {
                    fingermusiek.Add(CurrentDirectory + "\\singsaamDB\\" + opname + "\\" + melodieKey + "h.mp3");
                }
                else if (playSlot)
                {
                    string vers = lit.verseList[lit.verseList.Count - 1].ToString();



                    fingermusiek.Add(CurrentDirectory + "\\singsaamDB\\" + opname + "\\" + melodieKey + "s.mp3");
                }
             }

            string opnameType = "Pitatron";
            // Later matches win; "Begeleiding\Huisorrel" gives "PitatrHo", and names matching none
            // keep "Pitatron".
            if (opname.ToLower().Contains("huis")) { opnameType = "PitatrHo"; }
            if (opname.ToLower().Contains("kerk")) { opnameType = "PitatrKo"; }
            if (opname.ToLower().Contains("joop")) { opnameType = "PitaJvdH"; }
            if (opname.ToLower().Contains("byble")) { opnameType = "PitatrBM"; }

            string tmplist = SytaNor.ssSetter.createTmpList(CurrentDirectory, fingermusiek, opnameType);
          

            return tmplist;
            
        }

        /// <summary>
        /// Makes the given item active, so Activeplayer_PropertyChanged resets its view when
        /// playback ends, then applies its speed and loads its single preloaded entry; playing is
        /// started elsewhere.
        /// </summary>
        internal void setcurrentPlay(litergi lit, listboxItemExtended listboxItemExtended, KeyValuePair<string, string> Preload)
        {
            // As in ssUI, a different item stops the player, so play() opens the new recording.
            if (activeitem != null && activeitem != listboxItemExtended)
                kistSpeelPlayer.Stop();
            activeitem = listboxItemExtended;

            kistSpeelPlayer.Speed = lit.speed;
            this.kistSpeelPlayer.PopulatePlaylist(new Dictionary<string, string> { { Preload.Key, Preload.Value } });
        }


        /// <summary>
        /// Last command and play command received through SetcurrentCommand.
        /// </summary>
        public Commands currentCommand { get; set; }
        public sPlayCommands currentPlayCommand { get; set; }

        public splayGroups currentPlaygroup { get; set; }

        /// <summary>
        /// The preview item last set by setcurrentPlay; compared by reference to decide whether the
        /// player must stop first.
        /// </summary>
        public listboxItemExtended activeitem
        { get; set; }

        /// <summary>
        /// Stores the commands; Stop and FailStop re-enable the step panels that PlayPlayer
        /// disabled, the only place in this class that does so.
        /// </summary>
        internal void SetcurrentCommand(Commands command, sPlayCommands playcommand)
        {
            currentCommand = command;
            currentPlayCommand = playcommand;
            
            if (command == Commands.Stop || command == Commands.FailStop)
            {
                enablepage();
            }
        }

        /// <summary>
        /// Any style radio button change rebuilds the playlist.
        /// </summary>
        private void rbSS_Checked(object sender, RoutedEventArgs e)
        {
            ReadyToTest();
        }

        /// <summary>
        /// Set only by ActivateKonkordansie; it gates Liedboek labels in GetAlternatiewe.
        /// </summary>
        public bool showLB { get; set; }
    }
}
