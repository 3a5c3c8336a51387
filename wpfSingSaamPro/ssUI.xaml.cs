/*
 * Fills six list boxes from a FullDiens, keeping only entries that pass the file checks, loads the
 * chosen entry's file or built playlist into Activeplayer, and plays, stops or fades it out. Four
 * AdvancedControls raise events that set the current list (currentPlaygroup) and command.
 * DoAdvancedControls then turns Play or RandomPlay into picking an item, starting it and storing a
 * play mode in currentPlayCommand. When the player reports it is no longer playing,
 * Activeplayer_PropertyChanged reads that mode and starts the next or a random item of the same
 * list. The mode and group are therefore state shared by the button events, item switching and the
 * end-of-track path. CurrentDirectory must be set before setDiens or any setcurrentPlay, because
 * every file path and the error log are built from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;

using SytaNor;
using ssKonkordansie;
using BasicDAL;
namespace wpf_Sing_Saam_Pro
{
    /// <summary>
    /// Interaction logic for ssUI.xaml
    /// </summary>
    /// 
    public partial class ssUI : UserControl
    {
        /// <summary>
        /// The list that Play, RandomPlay and the highlight act on. It is set by the
        /// AdvancedControls handlers and when a list box gets focus, and put back to none on reset
        /// and by two of the setcurrentPlay overloads when they switch items.
        /// </summary>
        public splayGroups currentPlaygroup { get; set; }
        /// <summary>
        /// The last button command; ClearAllItems also writes Stop here at each track end.
        /// </summary>
        public Commands currentCommand { get; set; }
        /// <summary>
        /// The automatic play mode read at track end: PlaySequince moves to the next item,
        /// PlayRandom picks one, and none stops there.
        /// </summary>
        public sPlayCommands currentPlayCommand { get; set; }
        public MelodieDB _MelodieDB{ get; set; }
        public Dictionary<splayGroups, List<int>> PlayItemsDB { get; set; }

        internal void SetMelodieDB(MelodieDB _MelodieDB)
        {
            this._MelodieDB = _MelodieDB;
        }
        
        #region construct

        public ssUI()
        {
            InitializeComponent();
            // The handler hooks the player's PropertyChanged on the first layout pass and then
            // removes itself. If the hook throws, the removal line is never reached, so it stays
            // subscribed and tries again on the next pass.
            this.LayoutUpdated += new EventHandler(ssUI_LayoutUpdated);
            // All three pieces of state start at none, so a track end before any button press
            // starts nothing.
            this.currentCommand = Commands.none;
            this.currentPlayCommand = sPlayCommands.none;
            this.currentPlaygroup = splayGroups.none;
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Each of the four AdvancedControls gets its own handler, which fixes the group that
            // the control's command applies to.
            voorspelAC.myEvent += new EventHandler(voorspelAC_myEvent);
            KolekteAC.myEvent += new EventHandler(KolekteAC_myEvent);
            ExtraAC.myEvent += new EventHandler(ExtraAC_myEvent);
            NaspelAC.myEvent += new EventHandler(NaspelAC_myEvent);            
        }

        /// <summary>
        /// Reads the command the control carries, makes the naspel list current and dispatches it.
        /// The other handlers below differ only in the group they set.
        /// </summary>
        private void NaspelAC_myEvent(object sender, EventArgs e)
        {
            Commands newCommand = (sender as AdvancedControls).CommandPassThrue;

            currentPlaygroup = splayGroups.naspel;
            currentCommand = newCommand;

            DoAdvancedControls();
        }

        private void ExtraAC_myEvent(object sender, EventArgs e)
        {
            Commands newCommand = (sender as AdvancedControls).CommandPassThrue;

            currentPlaygroup = splayGroups.extra;
            currentCommand = newCommand;

            DoAdvancedControls();
        }

        private void KolekteAC_myEvent(object sender, EventArgs e)
        {
            Commands newCommand = (sender as AdvancedControls).CommandPassThrue;

            currentPlaygroup = splayGroups.kollekte;
            currentCommand = newCommand;

            DoAdvancedControls();
        }

        private void VoorSangAC_myEvent(object sender, EventArgs e)
        {
            Commands newCommand = (sender as AdvancedControls).CommandPassThrue;

            currentPlaygroup = splayGroups.voorafsang;
            currentCommand = newCommand;

            DoAdvancedControls();
        }

        private void voorspelAC_myEvent(object sender, EventArgs e)
        {
            Commands newCommand = (sender as AdvancedControls).CommandPassThrue;
            
            currentPlaygroup = splayGroups.voorspel;
            currentCommand = newCommand;
             
            DoAdvancedControls();
        }

        private void DoAdvancedControls()
        {
            // Dispatches currentCommand against whatever currentPlaygroup holds; none does
            // nothing.
            switch(currentCommand)
            {
                case Commands.none:
                    break;
                case Commands.Stop:
                    // The mode ends first, so the end-of-track handler that the stop raises does
                    // not move on to another item.
                    currentPlayCommand = sPlayCommands.none;
                    StopPlayer();
                    break;
                case Commands.Play:
                    ActivatePlay();
                    // The mode is written after the item has started, so a reset of the mode while
                    // the new item loads cannot leave it at none, and the track end goes on in
                    // sequence.
                    currentPlayCommand = sPlayCommands.PlaySequince;
                    break;
                case Commands.RandomPlay:
                    ActivateRandomPlay();
                    currentPlayCommand = sPlayCommands.PlayRandom;
                    break;
                // FailStop ends the mode like Stop, but FaidStopPlayer fades the track out instead
                // of stopping it at once.
                case Commands.FailStop:
                    currentPlayCommand = sPlayCommands.none;
                    FaidStopPlayer();
                    break;                    
            }
        }

        /// <summary>
        /// Moves the current group's selection one step forward and plays it, wrapping from the
        /// last item to the first. With three items, index 2 becomes 0. With nothing selected, -1 +
        /// 1 gives 0, so play starts at the top.
        /// </summary>
        private void ActivatePlay()
        {
            switch (currentPlaygroup)
            {
                case splayGroups.none:
                    break;
                case splayGroups.voorspel:
                    // The same wrap rule is repeated for each list below.
                    if(lbVoorSpel.SelectedIndex == lbVoorSpel.Items.Count-1)
                        lbVoorSpel.SelectedIndex = 0;
                    else
                        lbVoorSpel.SelectedIndex = lbVoorSpel.SelectedIndex + 1;
                    PlaySelected();
                    break;
                case splayGroups.voorafsang:
                    if (lbVoorSang.SelectedIndex == lbVoorSang.Items.Count - 1)
                        lbVoorSang.SelectedIndex = 0;
                    else
                        lbVoorSang.SelectedIndex = lbVoorSang.SelectedIndex + 1;
                    PlaySelected();
                    break;
                case splayGroups.extra:
                    if (lbExtra.SelectedIndex == lbExtra.Items.Count - 1)
                        lbExtra.SelectedIndex = 0;
                    else
                        lbExtra.SelectedIndex = lbExtra.SelectedIndex + 1;
                    PlaySelected();
                    break;
                case splayGroups.kollekte:
                    if (lbKolekte.SelectedIndex == lbKolekte.Items.Count - 1)
                        lbKolekte.SelectedIndex = 0;
                    else
                        lbKolekte.SelectedIndex = lbKolekte.SelectedIndex + 1;
                    PlaySelected();
                    break;
                case splayGroups.liturgie:
                    if (lblit.SelectedIndex == lblit.Items.Count - 1)
                        lblit.SelectedIndex = 0;
                    else
                        lblit.SelectedIndex = lblit.SelectedIndex + 1;
                    PlaySelected();
                    break;
                case splayGroups.naspel:
                    if (lbNaspel.SelectedIndex == lbNaspel.Items.Count - 1)
                        lbNaspel.SelectedIndex = 0;
                    else
                        lbNaspel.SelectedIndex = lbNaspel.SelectedIndex + 1;
                    PlaySelected();
                    break;
            }
        }

        /// <summary>
        /// Picks a random index in the current group and plays it. Random.Next excludes its upper
        /// bound, so with four items next is 0 to 3, and the pick may repeat the item that just
        /// ended.
        /// </summary>
        private void ActivateRandomPlay()
        {
            Random myRand = new Random();
            int next = 0;
            switch (currentPlaygroup)
            {
                case splayGroups.none:
                    break;
                                 
                case splayGroups.voorspel:
                    next = myRand.Next(0, lbVoorSpel.Items.Count);
                    lbVoorSpel.SelectedIndex = next;
                    PlaySelected();
                    break;
                case splayGroups.voorafsang:
                    next = myRand.Next(0, lbVoorSang.Items.Count);
                    lbVoorSang.SelectedIndex = next;
                    PlaySelected();
                    break;
                case splayGroups.extra:
                    next = myRand.Next(0, lbExtra.Items.Count);
                    lbExtra.SelectedIndex = next;
                    PlaySelected();
                    break;
                case splayGroups.kollekte:
                    next = myRand.Next(0, lbKolekte.Items.Count);
                    lbKolekte.SelectedIndex = next;
                    PlaySelected();
                    break;
                case splayGroups.liturgie:
                    next = myRand.Next(0, lblit.Items.Count);
                    lblit.SelectedIndex = next;
                    PlaySelected();
                    break;
                case splayGroups.naspel:
                    next = myRand.Next(0, lbNaspel.Items.Count);
                    lbNaspel.SelectedIndex = next;
                    PlaySelected();
                    break;
            }

        }

        private void PlaySelected()
        {
            // playFile ends the group and play mode when it switches to another item; the ones
            // that chose this item stay, so the end-of-track handler goes on with them, and the
            // group's highlight is drawn again.
            splayGroups group = currentPlaygroup;
            sPlayCommands playCommand = currentPlayCommand;
            // The group is read before playFile can change it. A list with no selection, or with
            // an item of another type, plays nothing because of the ?. call.
            switch (currentPlaygroup)
            {
                case splayGroups.none:
                    break;
                case splayGroups.voorspel:
                    (lbVoorSpel.SelectedItem as listboxItemExtended)?.playFile();
                    break;
                case splayGroups.voorafsang:
                    (lbVoorSang.SelectedItem as listboxItemExtended)?.playFile();
                    break;
                case splayGroups.extra:
                    (lbExtra.SelectedItem as listboxItemExtended)?.playFile();
                    break;
                case splayGroups.kollekte:
                    (lbKolekte.SelectedItem as listboxItemExtended)?.playFile();
                    break;
                case splayGroups.liturgie:
                    (lblit.SelectedItem as listboxItemExtended)?.playFile();
                    break;
                case splayGroups.naspel:
                    (lbNaspel.SelectedItem as listboxItemExtended)?.playFile();
                    break;
            }
            currentPlaygroup = group;
            currentPlayCommand = playCommand;
            setselectedlist();
        }

        #endregion construct

        #region Chek is Player is done

        void ssUI_LayoutUpdated(object sender, EventArgs e)
        {
            try
            {
                // Removing the handler before adding it keeps a single subscription even if this
                // runs more than once.
                this.Activeplayer.PropertyChanged -= new PropertyChangedEventHandler(Activeplayer_PropertyChanged);
                this.Activeplayer.PropertyChanged += new PropertyChangedEventHandler(Activeplayer_PropertyChanged);
                this.LayoutUpdated -= new EventHandler(ssUI_LayoutUpdated);                
            }
            catch(Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        /// <summary>
        /// Runs on every player property change, not only at track end, so it acts only when
        /// fileisplaying is false. The previous item is reset, all lists are cleared, and the
        /// player is stopped before the next track is chosen. A PlaySequince command moves on to
        /// the next item. A PlayRandom command picks a random item, but only when a group is still
        /// selected. With none nothing more plays.
        /// </summary>
        void Activeplayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sender is taken to be the playertest.Player; any change while fileisplaying is
            // true is ignored.
            if (!(sender as playertest.Player).fileisplaying)
            {
                if (activeitem != null)
                    activeitem.resetview();

                // This also stops the player and sets currentCommand to Stop, but it leaves
                // currentPlayCommand unchanged for the checks below.
                ClearAllItems();

                if (currentPlayCommand == sPlayCommands.PlayRandom)
                {
                    ActivateRandomPlay();
                }
                else if (currentPlayCommand == sPlayCommands.PlaySequince)
                {
                    ActivatePlay();
                }
            }
        }

        /// <summary>
        /// Resets the view of every item in all six lists, then stops the player. The loops cast
        /// each entry to listboxItemExtended. If one is not, the exception is swallowed and the
        /// remaining lists stay unreset, but the stop below still runs in its own try.
        /// </summary>
        private void ClearAllItems()
        {
            try
            {
                foreach (listboxItemExtended lstitem in lbExtra.Items)
                    lstitem.resetview();
                foreach (listboxItemExtended lstitem in lbKolekte.Items)
                    lstitem.resetview();

                foreach (listboxItemExtended lstitem in lblit.Items)
                    lstitem.resetview();
                foreach (listboxItemExtended lstitem in lbNaspel.Items)
                    lstitem.resetview();

                foreach (listboxItemExtended lstitem in lbVoorSang.Items)
                    lstitem.resetview();
                foreach (listboxItemExtended lstitem in lbVoorSpel.Items)
                    lstitem.resetview();                
            }
            catch { }

            try
            {
                // StopPlayer is called straight, not through DoAdvancedControls, whose Stop would
                // end the play mode that the end-of-track handler goes on with.
                currentCommand = Commands.Stop;
                StopPlayer();
            }catch{}
        }

        #endregion Check if the player is done

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
     
        /// <summary>
        /// Loads a single file for an item named by a folder string of the form "name (suffix)".
        /// Switching away from a different active item first resets its view, ends the play mode
        /// and group, and stops the player. A failure there is logged, and loading still goes on.
        /// </summary>
        public void setcurrentPlay(string folder, listboxItemExtended newitem)
        {
            try
            {
                try
                {
                    if (activeitem != null && activeitem != newitem)
                    {
                        activeitem.resetview();
                        this.currentPlayCommand = sPlayCommands.none;
                        this.currentPlaygroup = splayGroups.none;
                        Activeplayer.Stop();    
                    }
                }
                catch(Exception e)
                {
                    ssEventLog.logerror(e, CurrentDirectory);
                }

                // The file name is the folder text before its last "(" plus "Music". For "Song 5:
                // Choir (A)" that gives "Song 5: Choir Music", and after the colon swap below the
                // path ends in "Song 5. Choir (A)\Song 5. Choir Music.mp3". With no "(",
                // Remove(-1) throws, the error is logged and nothing is loaded.
                string musicName = folder.Remove(folder.LastIndexOf("("));
                musicName += "Music";

                // Colons become dots in both parts, since a colon cannot appear in a Windows file
                // or folder name.
                folder = folder.Replace(':', '.');
                musicName = musicName.Replace(':','.');
                Dictionary<string, string> newList = new Dictionary<string, string>();
                string file = CurrentDirectory + "\\singsaamDB\\LoadedMusic\\" + folder + "\\" + musicName + ".mp3";
                // The playlist holds one entry, keyed by the folder text.
                newList.Add(folder, file);
                // activeitem is switched before the player is loaded, so a later stop resets this
                // item. Speed goes back to 1 for these files.
                activeitem = newitem;
                Activeplayer.Speed = 1;
                Activeplayer.PopulatePlaylist(newList);
            }
            catch (Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        /// <summary>
        /// Draws the current group's highlight, then starts whatever playlist was last loaded.
        /// </summary>
        public void PlayPlayer()
        {
            try
            {
                setselectedlist();
                Activeplayer.play();
            }
            catch (Exception e)
            {
                ssEventLog.logerror(e, CurrentDirectory);
            }
        }

        /// <summary>
        /// Stops at once and resets the active item's view. With no active item, the reset throws
        /// after the stop and is only logged.
        /// </summary>
        public void StopPlayer()
        {
            try
            {
                Activeplayer.Stop();
                activeitem.resetview();
            }
            catch (Exception e)
            {
                ssEventLog.logerror(e, CurrentDirectory);
            }
        }

        /// <summary>
        /// Works like StopPlayer but goes through fadeStop.
        /// </summary>
        public void FaidStopPlayer()
        {
            try
            {
                Activeplayer.fadeStop();
                activeitem.resetview();
            }
            catch (Exception e)
            {
                ssEventLog.logerror(e, CurrentDirectory);
            }
        }

        /// <summary>
        /// Replaces the contents of all six lists with the entries of fd, in the order voorspel,
        /// VoorSang, Kolekte, extra, naspel, currentLit. One try covers the whole fill, so an
        /// exception stops at that entry and leaves the earlier lists filled.
        /// </summary>
        public void setDiens(FullDiens fd)
        {
            try
            {
                resetDiens();
                listboxItemExtended item;

                // String entries are kept only when CheckFileExist_ExtraLoaded accepts them, and
                // the string itself becomes the heading.
                foreach (string str in fd.voorspel)
                {
                    item = new listboxItemExtended();
                    if (ssGetter.CheckFileExist_ExtraLoaded(str, CurrentDirectory))
                    {
                       item.ItemHeading = str;
                        lbVoorSpel.Items.Add(item);
                    }
                }

                foreach (litergi lit in fd.VoorSang)
                {
                    item = new listboxItemExtended();
                    string Melodie = lit.Melodie;
                    string Folder = lit.Opname;

                    // A litergi entry is kept when its Opname folder holds either its "s" or its
                    // "z" file. For Melodie "23" this checks "23s.mp3" first, and "23z.mp3" only
                    // if the first check fails.
                    bool doAdd = ssGetter.CheckFileExist(Folder, Melodie + "s.mp3", CurrentDirectory);
                    if (doAdd == false)
                        doAdd = ssGetter.CheckFileExist(Folder, Melodie + "z.mp3", CurrentDirectory);

                    if (doAdd)
                    {
                        item.ItemHeading = lit.previewDisplay;
                        item.lit = lit;
                        lbVoorSang.Items.Add(item);
                        // The item is added before PreLoadLit runs, so it stays listed even if the
                        // preload throws, though that exception ends the rest of the fill.
                        item.PreLoadLit(lit, CurrentDirectory);
                    }
                }

                foreach (string str in fd.Kolekte)
                {
                    item = new listboxItemExtended();
                    if (ssGetter.CheckFileExist_ExtraLoaded(str, CurrentDirectory))
                    {
                        item.ItemHeading = str;
                        lbKolekte.Items.Add(item);
                    }
                }
                foreach (string str in fd.extra)
                {
                    item = new listboxItemExtended();
                    if (ssGetter.CheckFileExist_ExtraLoaded(str, CurrentDirectory))
                    {
                        item.ItemHeading = str;
                        lbExtra.Items.Add(item);
                    }
                }
                foreach (string str in fd.naspel)
                {
                    item = new listboxItemExtended();
                    if (ssGetter.CheckFileExist_ExtraLoaded(str, CurrentDirectory))
                    {
                        item.ItemHeading = str;
                        lbNaspel.Items.Add(item);
                    }
                }
                // currentLit entries follow the same s/z check and go into lblit.
                foreach (litergi lit in fd.currentLit)
                {
                    item = new listboxItemExtended();
                    string Melodie = lit.Melodie;
                    string Folder = lit.Opname;

                    bool doAdd = ssGetter.CheckFileExist(Folder, Melodie + "s.mp3", CurrentDirectory);
                    if (doAdd == false)
                        doAdd = ssGetter.CheckFileExist(Folder, Melodie + "z.mp3", CurrentDirectory);

                    if (doAdd)
                    {
                        item.ItemHeading = lit.previewDisplay;
                        item.lit = lit;
                        lblit.Items.Add(item);
                        item.PreLoadLit(lit, CurrentDirectory);
                    }
                }
            }
            catch (Exception e)
            {
                ssEventLog.logerror(e, CurrentDirectory);
            }
        }

        /// <summary>
        /// Only empties the lists; activeitem and the player are left as they are.
        /// </summary>
        private void resetDiens()
        {
            lbVoorSpel.Items.Clear();
            lbVoorSang.Items.Clear();
            lbKolekte.Items.Clear();
            lbExtra.Items.Clear();
            lbNaspel.Items.Clear();
            lblit.Items.Clear();
        }

        /// <summary>
        /// The item whose file is loaded in Activeplayer. Each setcurrentPlay overload sets it, and
        /// its view is reset on stop, on a switch to another item and at track end.
        /// </summary>
        listboxItemExtended activeitem;

        /// <summary>
        /// Builds a multi-file playlist for a litergi entry from its verse list and options, hands
        /// it to ssSetter.createTmpList and loads the returned file. Switching from another active
        /// item stops the player and resets that item's view.
        /// </summary>
        public void setcurrentPlay(litergi lit, listboxItemExtended newitem)
        {
            try 
            {
                if (activeitem != null && activeitem != newitem)
                {
                    Activeplayer.Stop();
                    activeitem.resetview();
                }

                //normalsSettings//
                string Ps = lit.Ps;
                string FolderPath = lit.Opname;
                bool Intro = lit.PlayIntro;
                bool Slot = lit.PlaySlot;
                bool Half = lit.PlayHalf;

                // Ps loses everything up to and including its first space. With no space, IndexOf
                // gives -1, and Remove(0, 0) keeps it whole.
                Ps = Ps.Remove(0, (Ps.IndexOf(" "))+1);

                Dictionary<string, string> newList = new Dictionary<string, string>();
                
                // Melodie drops its first word the same way, so "Ps 23" becomes "23", and every
                // file below is named from that.
                string Melodie = lit.Melodie.Substring(lit.Melodie.IndexOf(' ') + 1);

                List<string> buildTMP = new List<string>();                

                // The playlist is built in order: the optional intro ("i.mp3"), then one "v.mp3"
                // per verse, except the last verse as "h.mp3" when Half is set, or else as "s.mp3"
                // when Slot is set. With three verses and Slot set, that is i, v, v, s.
                if (Intro){buildTMP.Add(CurrentDirectory + "\\singsaamDB\\" + FolderPath + "\\" + Melodie + "i.mp3");}
                for (int i = 0; i < (lit.verseList.Count - (Half || Slot ? 1 : 0)); i++)
                {
                    string ml = lit.verseList[i].ToString();
                    buildTMP.Add(CurrentDirectory + "\\singsaamDB\\" + FolderPath + "\\" + Melodie + "v.mp3");
                }
                if(Half)
                {
                    buildTMP.Add(CurrentDirectory + "\\singsaamDB\\" + FolderPath + "\\" + Melodie + "h.mp3");
                }
                else if(Slot)
                {
                    // With an empty verse list and Slot set, the loop above runs zero times and
                    // this index is -1. It throws, the error is logged and nothing is loaded.
                    string  ml = lit.verseList[lit.verseList.Count-1].ToString();
                    buildTMP.Add(CurrentDirectory + "\\singsaamDB\\" + FolderPath + "\\" + Melodie + "s.mp3");
                }
                // The checks run in sequence and a later match overrides an earlier one. So
                // "byble" wins over "sample", which wins over "joop", "kerk" and "huis".
                // Matching is case-insensitive through ToLower.
                string Pit = "Pitatron";

                if (FolderPath.ToLower().Contains("huis")) 
                { 
                    Pit = "PitatrHo"; 
                }
                if (FolderPath.ToLower().Contains("kerk"))
                {
                    Pit = "PitatrKo";
                }
                if (FolderPath.ToLower().Contains("joop"))
                {
                    Pit = "PitaJvdH";
                }
                if (FolderPath.ToLower().Contains("sample"))
                {
                    Pit = "PitaSmpl";
                }
                if (FolderPath.ToLower().Contains("byble"))
                {
                    Pit = "PitatrBM";
                }

                // The file list and the Pit value go to createTmpList, and the path it returns
                // becomes the one playlist entry, keyed by previewDisplay.
                string file = SytaNor.ssSetter.createTmpList(CurrentDirectory, buildTMP, Pit);
                
                newList.Add(lit.previewDisplay, file);

                activeitem = newitem;
                // Unlike the folder overload, the speed comes from the entry itself.
                Activeplayer.Speed = lit.speed;
                Activeplayer.PopulatePlaylist(newList);
            }
            catch (Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        public void SetAppType(string AppType)
        {
            this.AppType = AppType;
        }

        /// <summary>
        /// Stores both commands and copies command into the AdvancedControls of the current group;
        /// voorafsang and liturgie get nothing here. The command is not dispatched through
        /// DoAdvancedControls.
        /// </summary>
        internal void SetcurrentCommand(Commands command, sPlayCommands playcommand)
        {
            currentCommand = command;
            currentPlayCommand = playcommand;

            switch (currentPlaygroup)
            {
                case splayGroups.none:
                    break;                
                case splayGroups.voorspel:
                    this.voorspelAC.CommandPassThrue = command;
                    break;
                case splayGroups.voorafsang:
                    break;
                case splayGroups.extra:
                    this.ExtraAC.CommandPassThrue = command;
                    break;
                case splayGroups.kollekte:
                    this.KolekteAC.CommandPassThrue = command;
                    break;
                case splayGroups.liturgie:
                    break;
                case splayGroups.naspel:
                    this.NaspelAC.CommandPassThrue = command;
                    break;
            }
        }

        public string AppType { get; set; }

        /// <summary>
        /// Whites out all six lists. setselectedlist calls this first, so only the current group's
        /// list is left highlighted.
        /// </summary>
        public void resetSelected()
        {
            this.lbVoorSpel.Background = new SolidColorBrush(Colors.White);
            this.lbVoorSang.Background = new SolidColorBrush(Colors.White);
            this.lbExtra.Background = new SolidColorBrush(Colors.White);
            this.lbKolekte.Background = new SolidColorBrush(Colors.White);
            this.lblit.Background = new SolidColorBrush(Colors.White);
            this.lbNaspel.Background = new SolidColorBrush(Colors.White);
        }

        /// <summary>
        /// Highlights the list of currentPlaygroup with a new brush on each call; for none, every
        /// list stays white.
        /// </summary>
        public void setselectedlist()
        {
            resetSelected();         
            SolidColorBrush mybrush = new SolidColorBrush(Color.FromArgb(255, 198, 156, 110 ));
            switch (currentPlaygroup)
            {
                case splayGroups.none:
                    break;
                case splayGroups.voorspel:
                    this.lbVoorSpel.Background = mybrush;
                    break;
                case splayGroups.voorafsang:
                    this.lbVoorSang.Background = mybrush;
                    break;
                case splayGroups.extra:
                    this.lbExtra.Background = mybrush;
                    break;
                case splayGroups.kollekte:
                    this.lbKolekte.Background = mybrush;
                    break;
                case splayGroups.liturgie:
                    this.lblit.Background = mybrush;
                    break;
                case splayGroups.naspel:
                    this.lbNaspel.Background = mybrush;
                    break;               
            }
        }

        /// <summary>
        /// Maps the focused list box's Name to its group, so these strings must match the names of
        /// the list boxes. An unknown name leaves the group unchanged, and the highlight is not
        /// redrawn here.
        /// </summary>
        private void listbox_GotFocus(object sender, RoutedEventArgs e)
        {
            string name = (sender as ListBox).Name;
            switch (name)
            {
                case "lbExtra":
                    this.currentPlaygroup = splayGroups.extra;
                    break;
                case "lbKolekte":
                    this.currentPlaygroup = splayGroups.kollekte;
                    break;
                case "lblit":
                    this.currentPlaygroup= splayGroups.liturgie;
                    break;
                case "lbNaspel":
                    this.currentPlaygroup = splayGroups.naspel;
                    break;
                case "lbVoorSang":
                    this.currentPlaygroup = splayGroups.voorafsang;
                    break;
                case "lbVoorSpel":
                    this.currentPlaygroup = splayGroups.voorspel;
                    break;

            }
        }

        internal void SetCurrentDirectory(string CurrentDirectory)
        {
            this.CurrentDirectory = CurrentDirectory;
        }

        public string CurrentDirectory { get; set; }

        /// <summary>
        /// Loads an entry whose file is already prepared, passed as a name-to-path pair, without
        /// checking that the file exists. Only the switch-away step is guarded; an exception from
        /// setting Speed or loading the playlist reaches the caller.
        /// </summary>
        public void setcurrentPlay(litergi lit, listboxItemExtended listboxItemExtended, KeyValuePair<string, string> Preload)
        {
            try
            {                                
                if (activeitem != null && activeitem != listboxItemExtended)
                {
                    activeitem.resetview();
                    // As in the folder overload, switching items ends the automatic advance
                    // before the stop, so the end-of-track handler does not start another item.
                    this.currentPlayCommand = sPlayCommands.none;
                    this.currentPlaygroup = splayGroups.none;
                    Activeplayer.Stop();
                }
            }
            catch(Exception e)
            {
                ssEventLog.logerror(e, CurrentDirectory);
            }


            activeitem = listboxItemExtended;
            Activeplayer.Speed = lit.speed;
            Activeplayer.PopulatePlaylist(new Dictionary<string,string>() {{Preload.Key, Preload.Value }});
        }

        /// <summary>
        /// Returns the control to an empty state: the view is reset, the player stopped, the lists
        /// emptied and the highlights cleared. All state and the four controls' commands go back to
        /// none. Each step has its own try, so one failure does not skip the rest, and activeitem
        /// still points at the old item afterwards.
        /// </summary>
        internal void reset()
        {
            try { activeitem.resetview(); } catch { }
            // The play mode ends before the stop, so the end-of-track handler starts nothing.
            try { this.currentPlayCommand = sPlayCommands.none; Activeplayer.Stop(); } catch { }
            try { resetDiens(); } catch { }
            try { resetSelected(); } catch { }

            try
            {
                this.currentCommand = Commands.none;
                this.currentPlayCommand = sPlayCommands.none;
                this.currentPlaygroup = splayGroups.none;

                voorspelAC.CommandPassThrue = Commands.none;
                ExtraAC.CommandPassThrue = Commands.none;
                KolekteAC.CommandPassThrue = Commands.none;
                NaspelAC.CommandPassThrue = Commands.none;
            }
            catch { }
        }
    }

    /// <summary>
    /// Static properties shared across the program: a nullable Versions value, a player and a
    /// slides view.
    /// </summary>
    class ssGlobal
    {
        public static Versions? myVersion {get;set;}
        public static playertest.Player Activeplayer { get; set; }
        public static ssSlidesUI SlidesUI { get; set; }
    }
}
