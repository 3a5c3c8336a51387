/*
 * Drives a WPF control that pairs slide projection with audio playback for one service. setDiens
 * empties and refills six list boxes from a FullDiens and builds one frmMasterDisplay per slide
 * image. UpdateDisplay then paints the previous, current, next, after-next and projector panels
 * around CurrentSideIndex. Playback starts from a list selection, a key or an AdvancedControls
 * event: these set currentPlaygroup and currentCommand, a setcurrentPlay overload turns names into
 * mp3 paths under CurrentDirectory and hands a playlist to Activeplayer, and
 * Activeplayer_PropertyChanged starts the next item when a file stops. Selecting an item that
 * carries a litergi also inserts its verse-word slides right after the current slide.
 */
using SytaNor;
using DAL;
using playertest;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using WoordeDisplay;
using System.ComponentModel;
using System.Linq;


namespace wpf_Sing_Saam_Pro
{
    /// <summary>
    /// Interaction logic for ssSlidesUI.xaml
    /// </summary>

    #region Delegates
    public partial class ssSlidesUI : System.Windows.Controls.UserControl
    {
        #region Events

        /// <summary>
        /// The list item whose audio is loaded now. The litergi and folder overloads of
        /// setcurrentPlay replace it, and first stop and reset the previous item when a different
        /// one takes over. PlaySelected passes null for plain-name groups, so when such a file ends
        /// Activeplayer_PropertyChanged finds no item and does not go on to the next one.
        /// </summary>
        private listboxItemExtended activeitem;
        #endregion
        #region Properties


        /// <summary>
        /// Position of the current slide in projecterDisplys. Nothing here keeps it in range:
        /// btnNext_Click and btnBack_Click step it by one without bounds, and UpdateDisplay shows a
        /// blank panel for any position that falls outside the list.
        /// </summary>
        public int CurrentSideIndex
        {
            get { return (int)GetValue(CurrentSideIndexProperty); }
            set { SetValue(CurrentSideIndexProperty, value); }
        }

        /// <summary>
        /// Registered with a default of 0 and OnIndexChange as its change callback. WPF calls the
        /// callback only when the value really changes, so setting the same index again does not
        /// repaint.
        /// </summary>
        public static readonly DependencyProperty CurrentSideIndexProperty =
            DependencyProperty.Register("CurrentSideIndex", typeof(int), typeof(ssSlidesUI),
            new PropertyMetadata(0, OnIndexChange));

        /// <summary>
        /// Static change callback for CurrentSideIndex. WPF passes the control whose value changed
        /// as obj, and the whole preview row is repainted from the new index.
        /// </summary>
        static void OnIndexChange(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {

            ssSlidesUI slidesUI = obj as ssSlidesUI;
            slidesUI.UpdateDisplay();
        }
        /// <summary>
        /// Digits typed on the keyboard gather here until the shortcut timer fires. For example,
        /// pressing 1 and then 2 within a second gives "12", and the tick then selects the item
        /// whose shortcutindex is 12. Any non-digit key replaces the text with its key name, which
        /// the tick cannot parse.
        /// </summary>
        public string ShortcutText
        {
            get { return (string)GetValue(ShortcutTextProperty); }
            set { SetValue(ShortcutTextProperty, value); }
        }

        // ShortcutTextProperty definition
        public static readonly DependencyProperty ShortcutTextProperty = DependencyProperty.Register("ShortcutText", typeof(string), typeof(ssSlidesUI), new UIPropertyMetadata(""));
        /// <summary>
        /// The play group that DoAdvancedControls, ActivatePlay, ActivateRandomPlay and
        /// PlaySelected act on. AdvancedControls events and listbox_GotFocus set it.
        /// </summary>
        public splayGroups currentPlaygroup { get; set; }
        /// <summary>
        /// Last command given by an AdvancedControls event or SetcurrentCommand; DoAdvancedControls
        /// switches on it.
        /// </summary>
        public Commands currentCommand { get; set; }
        /// <summary>
        /// Read when a file stops. PlaySequince moves on with ActivatePlay, PlayRandom picks again
        /// with ActivateRandomPlay, and any other value ends the run.
        /// </summary>
        public sPlayCommands currentPlayCommand { get; set; }
        /// <summary>
        /// Read only by SetWoorde: SB_listpsvm is searched by OuNommer or PSDisplay, and PS_Woorde
        /// is indexed by the verse key that SetWoorde builds.
        /// </summary>
        public MelodieDB _MelodieDB { get; set; }
        public Dictionary<splayGroups, List<int>> PlayItemsDB { get; set; }
        #endregion
        #region Methods
        internal void SetMelodieDB(MelodieDB _MelodieDB)
        {
            this._MelodieDB = _MelodieDB;
        }

        /// <summary>
        /// One-shot shortcut timer. Every key press in UserControl_PreviewKeyDown stops and
        /// restarts it, so it ticks one second after the last key, and the tick stops it again.
        /// </summary>
        private DispatcherTimer dispatcherTimer = new DispatcherTimer();
        private DispatcherTimer dispatcherTimer2 = new DispatcherTimer();
        /// <summary>
        /// Slide images taken from FullDiens.Slides. setDiens clears them each time, and
        /// BuildSlideDisplay turns them into displays in the same order.
        /// </summary>
        private List<ImageSource> MySlideSet = new List<ImageSource>();

        /// <summary>
        /// Sets command, play mode and group to none, so nothing plays until a command arrives. The
        /// player's event hook waits for the first layout pass.
        /// </summary>
        public ssSlidesUI()
        {
            InitializeComponent();
            this.LayoutUpdated += new EventHandler(ssUI_LayoutUpdated);

            currentCommand = Commands.none;
            currentPlayCommand = sPlayCommands.none;
            currentPlaygroup = splayGroups.none;
           // Publishes the player and this control through ssGlobal. btnPlay_Click plays through
           // ssGlobal.SlidesUI, which holds the most recently constructed control.
           ssGlobal.Activeplayer = Activeplayer;
           ssGlobal.SlidesUI = this;
           dispatcherTimer.Tick += dispatcherTimer_Tick;
           // TimeSpan's five-part constructor takes days, hours, minutes, seconds and
           // milliseconds, so this is one second.
           dispatcherTimer.Interval= new TimeSpan(0,0,0,1,0);
        }

        /// <summary>
        /// Stopping first makes the timer fire once per burst of keys. Text that does not parse,
        /// such as a key name or an empty string, selects nothing. The text is cleared either way,
        /// so the next number starts fresh.
        /// </summary>
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            dispatcherTimer.Stop();
            int number = 0;
            if (int.TryParse(ShortcutText, out number))
            {
                SelectionOnShortcut(number);
                

            }
            ShortcutText = "";
        }

        /// <summary>
        /// Only the three item lists carry shortcut numbers. The first visible one, checked in the
        /// order lbExtra, lblit, lbVoorSang, gets the selection. The panel buttons keep just one of
        /// these visible at a time, and when none is visible nothing happens.
        /// </summary>
        private void SelectionOnShortcut(int index)
        {
            //check in each list box
            if (lbExtra.Visibility == Visibility.Visible)
            {
                SelectionOnShortcut(lbExtra,index);
        
            } else if (lblit.Visibility == Visibility.Visible)
            {
                SelectionOnShortcut(lblit,index);

            }else if (lbVoorSang.Visibility == Visibility.Visible)
            {
                SelectionOnShortcut(lbVoorSang,index);
            }
        }

        /// <summary>
        /// Linear search for the first item with the given shortcutindex. setDiens numbers each
        /// list from 1, so the same number picks different items in different lists. A number with
        /// no match leaves the selection unchanged. The cast relies on every item being a
        /// listboxItemExtended, which is all that setDiens adds to these lists.
        /// </summary>
        private void SelectionOnShortcut(ListBox _listbox, int index)
        {
            
                foreach (var item in _listbox.Items)
                {
                    if ((item as listboxItemExtended).shortcutindex == index)
                    {
                        _listbox.SelectedItem = item;
                        return;
                    }
                }
            

        }



        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Each AdvancedControls handler does the same three steps for its own group: read the
        /// command the control passes through, point currentPlaygroup at the group, then run the
        /// command. The group must be set before DoAdvancedControls runs, since ActivatePlay,
        /// ActivateRandomPlay and PlaySelected switch on it.
        /// </summary>
        private void NaspelAC_myEvent(object sender, EventArgs e)
        {
            Commands com = (sender as AdvancedControls).CommandPassThrue;
            currentPlaygroup = splayGroups.naspel;
            currentCommand = com;
            DoAdvancedControls();
        }

        private void ExtraAC_myEvent(object sender, EventArgs e)
        {
            Commands com = (sender as AdvancedControls).CommandPassThrue;
            currentPlaygroup = splayGroups.extra;
            currentCommand = com;
            DoAdvancedControls();
        }

        private void KolekteAC_myEvent(object sender, EventArgs e)
        {
            Commands com = (sender as AdvancedControls).CommandPassThrue;
            currentPlaygroup = splayGroups.kollekte;
            currentCommand = com;
            DoAdvancedControls();
        }

        private void VoorSangAC_myEvent(object sender, EventArgs e)
        {
            Commands com = (sender as AdvancedControls).CommandPassThrue;
            currentPlaygroup = splayGroups.voorafsang;
            currentCommand = com;
            DoAdvancedControls();
        }

        private void voorspelAC_myEvent(object sender, EventArgs e)
        {
            Commands com = (sender as AdvancedControls).CommandPassThrue;
            currentPlaygroup = splayGroups.voorspel;
            currentCommand = com;
            DoAdvancedControls();
        }

        /// <summary>
        /// Play and RandomPlay also record currentPlayCommand, and Activeplayer_PropertyChanged
        /// reads it when a file ends to choose the next one. Stop ends it first, so the stop does
        /// not start the next file; FailStop leaves it as it is.
        /// </summary>
        private void DoAdvancedControls()
        {
            switch (currentCommand)
            {

                case Commands.Stop:
                    currentPlayCommand = sPlayCommands.none;
                    StopPlayer();
                    break;
                case Commands.Play:
                    ActivatePlay();
                    currentPlayCommand = sPlayCommands.PlaySequince;
                    break;
                case Commands.RandomPlay:
                    ActivateRandomPlay();
                    currentPlayCommand = sPlayCommands.PlayRandom;
                    break;
                case Commands.FailStop:
                    FaidStopPlayer();
                    break;

                // Any other command, such as none, leaves the player and the play mode alone.
                default:
                    break;
            }


        }

        /// <summary>
        /// Moves the group's selection forward by one, wrapping from the last item to the first,
        /// then plays it. With three items, index 2 goes to 0 and index 0 goes to 1. With no
        /// selection, -1 is not the last index, so it becomes 0, the first item. Each of the six
        /// lists has the same step.
        /// </summary>
        private void ActivatePlay()
        {
            switch (currentPlaygroup)
            {
                case splayGroups.voorspel:


                    if (lbVoorSpel.SelectedIndex == lbVoorSpel.Items.Count - 1)
                        lbVoorSpel.SelectedIndex = 0;
                    else lbVoorSpel.SelectedIndex += 1;

                    PlaySelected();
                    break;

                case splayGroups.voorafsang:

                    if (lbVoorSang.SelectedIndex == lbVoorSang.Items.Count - 1)
                        lbVoorSang.SelectedIndex = 0;
                    else lbVoorSang.SelectedIndex += 1;

                    PlaySelected();
                    break;

                case splayGroups.extra:

                    if (lbExtra.SelectedIndex == lbExtra.Items.Count - 1)
                        lbExtra.SelectedIndex = 0;
                    else lbExtra.SelectedIndex += 1;


                    PlaySelected();
                    break;

                case splayGroups.kollekte:

                    if (lbKolekte.SelectedIndex == lbKolekte.Items.Count - 1)
                        lbKolekte.SelectedIndex = 0;
                    else lbKolekte.SelectedIndex += 1;

                    PlaySelected();
                    break;
                case splayGroups.liturgie:

                    if (lblit.SelectedIndex == lblit.Items.Count - 1)
                        lblit.SelectedIndex = 0;
                    else lblit.SelectedIndex += 1;

                    PlaySelected();
                    break;
                case splayGroups.naspel:

                    if (lbNaspel.SelectedIndex == lbNaspel.Items.Count - 1)
                        lbNaspel.SelectedIndex = 0;
                    else lbNaspel.SelectedIndex += 1;

                    PlaySelected();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Picks an index from 0 to Count - 1 in the current group's list, selects it and plays it.
        /// A new Random is made on each call, and nothing stops the same item from being picked
        /// twice in a row.
        /// </summary>
        private void ActivateRandomPlay()
        {
            Random random = new Random();

            int rand = 0;
            switch (currentPlaygroup)
            {
                case splayGroups.voorspel:

                    rand = random.Next(0, lbVoorSpel.Items.Count);
                    lbVoorSpel.SelectedIndex = rand;

                    PlaySelected();
                    break;

                case splayGroups.voorafsang:

                    rand = random.Next(0, lbVoorSang.Items.Count);
                    lbVoorSang.SelectedIndex = rand;

                    PlaySelected();
                    break;

                case splayGroups.extra:

                    rand = random.Next(0, lbExtra.Items.Count);
                    lbExtra.SelectedIndex = rand;


                    PlaySelected();
                    break;

                case splayGroups.kollekte:

                    rand = random.Next(0, lbKolekte.Items.Count);
                    lbKolekte.SelectedIndex = rand;

                    PlaySelected();
                    break;
                case splayGroups.liturgie:

                    rand = random.Next(0, lblit.Items.Count);
                    lblit.SelectedIndex = rand;

                    PlaySelected();
                    break;
                case splayGroups.naspel:

                    rand = random.Next(0, lbNaspel.Items.Count);
                    lbNaspel.SelectedIndex = rand;

                    PlaySelected();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Plays whatever is selected in the current group's list. voorspel, kollekte and naspel
        /// hold the plain folder names setDiens adds and are played by name; the other lists hold
        /// listboxItemExtended items. An empty group plays nothing.
        /// </summary>
        private void PlaySelected()
        {

            switch (currentPlaygroup)
            {
                case splayGroups.voorspel:
                    if (lbVoorSpel.SelectedItem == null) break;
                    // The item argument is null here, so activeitem becomes null and the
                    // end-of-file handler will not continue on from this group.
                    setcurrentPlay(lbVoorSpel.SelectedItem.ToString(), null);
                    PlayPlayer();
                    break;
                case splayGroups.voorafsang:
                    (lbVoorSang.SelectedItem as listboxItemExtended)?.playFile();
                    break;
                case splayGroups.extra:
                    (lbExtra.SelectedItem as listboxItemExtended)?.playFile();
                    break;
                case splayGroups.kollekte:
                    if (lbKolekte.SelectedItem == null) break;
                    setcurrentPlay(lbKolekte.SelectedItem.ToString(), null);
                    PlayPlayer();
                    break;
                case splayGroups.liturgie:
                    (lblit.SelectedItem as listboxItemExtended)?.playFile();
                    break;
                case splayGroups.naspel:
                    if (lbNaspel.SelectedItem == null) break;
                    setcurrentPlay(lbNaspel.SelectedItem.ToString(), null);
                    PlayPlayer();
                    break;

                default:
                    break;
            }



        }

        /// <summary>
        /// Runs on the first layout pass and wires the player's change event. Removing before
        /// adding keeps a single subscription. Delegates compare equal by target and method, so the
        /// new instance passed to -= still removes an earlier one. The handler then detaches itself
        /// so that later layout passes skip it. Failures are written to the event log under
        /// CurrentDirectory.
        /// </summary>
        private void ssUI_LayoutUpdated(object sender, EventArgs e)
        {

            try
            {
                Activeplayer.PropertyChanged -= new PropertyChangedEventHandler(Activeplayer_PropertyChanged);
                Activeplayer.PropertyChanged += new PropertyChangedEventHandler(Activeplayer_PropertyChanged);
                this.LayoutUpdated -= new EventHandler(ssUI_LayoutUpdated);
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
                
        }
                /// <summary>
                /// Raised for every property change on the player, not only at the end of a file,
                /// so it acts only when fileisplaying is false and an item is active. It resets the
                /// finished item's view, then continues in the recorded mode: sequence plays the
                /// next item, random picks again, and any other mode stops there.
                /// </summary>
                void Activeplayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
                {



                    if ((sender as Player).fileisplaying == false)
                    {
                        if (activeitem == null) return;

                        activeitem.resetview();


                        if (currentPlayCommand == sPlayCommands.PlayRandom)
                        {
                            ActivateRandomPlay();
                        }
                        else if (currentPlayCommand == sPlayCommands.PlaySequince)
                        {

                            ActivatePlay();
                        }
                        else
                            return;

                    }




                }

                /// <summary>
                /// Focusable must be true for the this.Focus() call at the end of setDiens to give
                /// the control keyboard focus.
                /// </summary>
                private void UserControl_Loaded(object sender, RoutedEventArgs e)
                {
                    this.PreviewKeyDown += ssSlidesUI_PreviewKeyDown;
                    this.Focusable = true;


                }

                void ssSlidesUI_PreviewKeyDown(object sender, KeyEventArgs e)
                {

                }

                void window_KeyDown(object sender, KeyEventArgs e)
                {

                }


                #endregion
                #region playFiles
                /// <summary>
                /// Loads one plain-name entry into the player. The full name names the folder, and
                /// everything before its last "(" plus "Music" names the file, with ":" turned into
                /// "." in both. For example, "Name(3,)" gives
                /// CurrentDirectory\singsaamDB\LoadedMusic\Name(3,)\NameMusic.mp3. A name without
                /// "(" makes Remove throw; the error is logged and the player gets no new playlist.
                /// </summary>
                public void setcurrentPlay(string folder, listboxItemExtended newitem)
                {
                    try
                    {
                        try
                        {
                            // When a different item takes over, its predecessor's view is reset
                            // and the player is stopped before the new list loads. The same item
                            // is neither reset nor stopped. A failure in this step is logged and
                            // loading goes on.
                            if (activeitem != null)
                                if (activeitem != newitem)
                                {
                                    activeitem.resetview();
                                    Activeplayer.Stop();
                                }
                        }
                        catch (Exception ex)
                        {
                            SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
                        }


                        string mscfolder = folder.Remove(folder.LastIndexOf("("));
                        //remove the strtnumber pasa(01,)
                        mscfolder += "Music";
                        //create melodie folder path pasa(01,)Music

                        folder = folder.Replace(':', '.');
                        mscfolder = mscfolder.Replace(':', '.');


                        Dictionary<string, string> playlist = new Dictionary<string, string>();
                        // The full name, with colons as dots, is both the playlist key and the
                        // folder; only the file name drops the bracketed part.
                        string mp3path = CurrentDirectory + "\\singsaamDB\\LoadedMusic\\" + folder + "\\" + mscfolder + ".mp3";
                        playlist.Add(folder, mp3path);

                        // set current panel
                        activeitem = newitem;

                        // Plain-name files always play at normal speed; the litergi overload uses
                        // lit.speed instead.
                        Activeplayer.Speed = 1.0;

                        Activeplayer.PopulatePlaylist(playlist);
                    }
                    catch (Exception ex)
                    {
                        SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
                    }

                }

                /// <summary>
                /// Applies the plain-name path rule to each name in turn to build one playlist.
                /// Names are dictionary keys, so a repeated name makes Add throw, and the whole
                /// list is logged and dropped. This overload does not stop the player or change
                /// activeitem before loading.
                /// </summary>
                public void setcurrentPlay(List<string> items)
                {
                    try
                    {
                        //playlist is to strore the melodie to play in the correct oreder
                        //the full itemname e.g Psalm107(132,) ps: Ps107,128,29 melodie:Lb209 display:Psalm107 (132,) Opname:Repubs Versies: vers 1,2,3
                        //to sort in playlist remove ps
                        //Remove the strtnumber
                        Dictionary<string, string> playlist = new Dictionary<string, string>();
                        foreach (string item0 in items)
                        {
                            string item = item0;//stringbuilder to remove build the melodie folder name
                            string mscfolder = item.Remove(item.LastIndexOf("("));
                            //remove the strtnumber pasa(01,)
                            mscfolder += "Music";
                            //create melodie folder path pasa(01,)Music

                            item = item.Replace(':', '.');
                            mscfolder = mscfolder.Replace(':', '.');


                            string mp3path = CurrentDirectory + "\\singsaamDB\\LoadedMusic\\" + item + "\\" + mscfolder + ".mp3";
                            playlist.Add(item, mp3path);
                        }

                        Activeplayer.Speed = 1.0;

                        Activeplayer.PopulatePlaylist(playlist);
                    }
                    catch (Exception ex)
                    {
                        SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
                    }
                }

                /// <summary>
                /// Starts whatever playlist was loaded last. Callers such as PlaySelected and
                /// btnPlay_Click load it first with a setcurrentPlay overload.
                /// </summary>
                public void PlayPlayer()
                {
                    try
                    {
                        //selected
                        setselectedlist();
                        Activeplayer.play();
                    }
                    catch (Exception ex)
                    {
                        SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
                    }
                }

                /// <summary>
                /// Unlike btnStop_Click, this also hides the projector form, when one is set.
                /// </summary>
                public void StopPlayer()
                {
                    try
                    {
                        if (projecter != null)
                            projecter.Hide();
                        Activeplayer.Stop();
                        activeitem.resetview();


                    }
                    catch (Exception ex)
                    {
                        SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
                    }
                }
                /// <summary>
                /// Fades the player out instead of stopping at once, then resets the active item's
                /// view. The projector form stays as it is.
                /// </summary>
                public void FaidStopPlayer()
                {
                    try
                    {
                        Activeplayer.fadeStop();

                        activeitem.resetview();
                    }
                    catch (Exception ex)
                    {
                        SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
                    }
                }
                #endregion



                /// <summary>
                /// Order matters: the lists are emptied, refilled from the FullDiens argument, and
                /// then the slide list is rebuilt. The repaint and the focus call come after the
                /// try block, so they run even when filling fails part way. The lists then hold
                /// whatever was added before the failure.
                /// </summary>
                public void setDiens(FullDiens fd)
                {
                    try
                    {
                        resetDiens();
                      
                        foreach (var item in fd.voorspel)
                        {
                            lbVoorSpel.Items.Add(item);
                        }

                        // Shortcut numbers restart at 1 for each item list and count only the
                        // items that are added, so there are no gaps. For example, with three
                        // entries where the second has no audio, the headings read "(1) " for the
                        // first entry and "(2) " for the third.
                        int i = 1;
                        foreach (var lit in fd.VoorSang)
                        {

                            listboxItemExtended listItem = new listboxItemExtended();
                            // Key presses on an item go to the control's shortcut handler, so
                            // digits and command keys work while an item has focus.
                            listItem.PreviewKeyDown += new KeyEventHandler(UserControl_PreviewKeyDown);

                            string mscfolder = lit.Melodie;
                            string path = lit.Opname;

                            // An item is kept only when its audio exists with one of two suffixes,
                            // "s.mp3" tried first and "z.mp3" second. Items with neither are
                            // skipped and take no number.
                            bool m_exists = SytaNor.ssGetter.CheckFileExist(path, mscfolder + "s.mp3",CurrentDirectory);

                            if (m_exists == false)
                            {
                                m_exists = SytaNor.ssGetter.CheckFileExist(path, mscfolder + "z.mp3",CurrentDirectory);
                            }

                            if (m_exists)
                            {
                                // TryFindResource gives null when the key cannot be found; the
                                // item then keeps its type's default style from Generic.xaml.
                                listItem.Style = this.TryFindResource(new ComponentResourceKey(typeof(listboxItemExtended), "DefaultStyle")) as Style;
                                listItem.ItemHeading = "(" + i + ") " + lit.previewDisplay;
                                listItem.shortcutindex = i;
                                listItem.lit = lit;
                                lbVoorSang.Items.Add(listItem);
                                
                                
                                listItem.PreLoadLit(lit, CurrentDirectory);
                                i++;
                            }
                        }

                        // Plain entries are added as they are; PlaySelected and btnPlay_Click
                        // later use their ToString text as the folder name.
                        foreach (var item in fd.Kolekte)
                        {
                            lbKolekte.Items.Add(item);
                        }

                        i = 1;
                        foreach (var item in fd.extra)
                        {
                            listboxItemExtended listItem = new listboxItemExtended();
                            listItem.PreviewKeyDown += new KeyEventHandler(UserControl_PreviewKeyDown);
                            // Extra entries have no litergi, so lb_SelectionChanged never builds
                            // word slides for them. Only the file check decides whether they are
                            // listed.
                            if (SytaNor.ssGetter.CheckFileExist_ExtraLoaded(item,CurrentDirectory))
                            {
                                listItem.Style = this.TryFindResource(new ComponentResourceKey(typeof(listboxItemExtended), "DefaultStyle")) as Style;
                                listItem.ItemHeading = "(" + i + ") " + item;
                                listItem.shortcutindex = i;
                                lbExtra.Items.Add(listItem);

                                i++;
                            }
                        }

                        foreach (var item in fd.naspel)
                        {
                            lbNaspel.Items.Add(item);
                        }

                        i = 1;
                        // Follows the same rules as the VoorSang list: an item is kept only with
                        // existing audio, numbered from 1 without gaps, and carries its litergi
                        // for words and playback.
                        foreach (var lit in fd.currentLit)
                        {
                            listboxItemExtended listItem = new listboxItemExtended();
                            listItem.PreviewKeyDown += new KeyEventHandler(UserControl_PreviewKeyDown);
                            string mscfolder = lit.Melodie;
                            string path = lit.Opname;

                            bool m_exists = SytaNor.ssGetter.CheckFileExist(path, mscfolder + "s.mp3",CurrentDirectory);

                            if (m_exists == false)
                            {
                                m_exists = SytaNor.ssGetter.CheckFileExist(path, mscfolder + "z.mp3",CurrentDirectory);
                            }

                            if (m_exists)
                            {
                                listItem.Style = this.TryFindResource(new ComponentResourceKey(typeof(listboxItemExtended), "DefaultStyle")) as Style;
                                listItem.ItemHeading = "(" + i + ") " + lit.previewDisplay;
                                listItem.lit = lit;
                                listItem.shortcutindex = i;
                                
                                
                                lblit.Items.Add(listItem);
                                listItem.PreLoadLit(lit, CurrentDirectory);
                                i++;
                            }
                        }

                        // Slide images replace the earlier service's, and their order sets the
                        // slide order that CurrentSideIndex walks.
                        MySlideSet.Clear();
                        // The slide list is replaced even when the service has no slides. Word
                        // slides from the previous selection go too, and an empty service shows
                        // blank panels.
                        projecterDisplys = new List<frmMasterDisplay>();
                        if (fd.Slides != null)
                        {
                            MySlideSet.AddRange(fd.Slides);
                            BuildSlideDisplay();

                        }
                        
                    }
                    catch (Exception ex)
                    {
                        SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
                    }

                    UpdateDisplay();
                    this.Focus();
                
                }

                /// <summary>
                /// Appends one display per image to projecterDisplys, in the same order. The null
                /// check lets it run before setDiens has made a list.
                /// </summary>
                private void BuildSlideDisplay()
                {
                    if (projecterDisplys == null)
                        projecterDisplys = new List<frmMasterDisplay>();


                    foreach (var item in MySlideSet)
                    {
                        frmMasterDisplay display = new frmMasterDisplay();
                        display.setImage(item);
                        projecterDisplys.Add(display);
                    }
                }

                /// <summary>
                /// Paints five panels from CurrentSideIndex: previous (index - 1), current,
                /// projector (same index, only when set), next (+1) and after next (+2). Each panel
                /// has its own try, so a missing slide does not stop the rest. An index outside
                /// projecterDisplys, or a null list, ends in the catch and blanks that panel. For
                /// example, with three slides at index 2, previous shows slide 1, current and
                /// projector show slide 2, and next and after next are blank.
                /// </summary>
                private void UpdateDisplay()
                {

                    try
                    {
                        slideVorige.setContent(projecterDisplys[CurrentSideIndex - 1]);                          
                        
                    }
                    catch (Exception exp)
                    {
                        var message = exp.Message;
                        if (message == "")
                        { 
                        }
                        slideVorige.ISBlank(true); 
                       
                    }

                    try
                    {
                        slideCurrent.setContent(projecterDisplys[CurrentSideIndex]);
                    }
                    catch (Exception exp)
                    {
                        var message = exp.Message;
                        if (message == "")
                        {
                        }
                        slideCurrent.ISBlank(true); ;
                        
                    }

                    try
                    {
                        if (projecterDisplay != null)
                            projecterDisplay.setContent(projecterDisplys[CurrentSideIndex]);
                    }
                    catch (Exception exp)
                    {
                        var message = exp.Message;
                        if (message == "")
                        {
                        }
                        if (projecterDisplay != null)
                            projecterDisplay.ISBlank(true); ;
                        
                    }

                    try
                    {
                        slideVolgende.setContent(projecterDisplys[CurrentSideIndex + 1]);
                    }
                    catch (Exception exp)
                    {
                        var message = exp.Message;
                        if (message == "")
                        {
                        }
                        slideVolgende.ISBlank(true);
                        
                    }
                    try
                    {
                        slideVolgendeVolgende.setContent(projecterDisplys[CurrentSideIndex + 2]);
                    }
                    catch (Exception exp)
                    {
                        var message = exp.Message;
                        if (message == "")
                        {
                        }
                        slideVolgendeVolgende.ISBlank(true);
                    }

                }
                #region helpers
                /// <summary>
                /// Clears only the six list boxes; setDiens rebuilds the slides separately.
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

                #region play methods

                /// <summary>
                /// Loads one litergi item. Its word slides are rebuilt, its height ratio is kept
                /// for the projector, and a temporary list of part files is written through
                /// ssSetter.createTmpList. That list is loaded under the item's display name at the
                /// item's own speed. A different previous item is stopped and reset first, and any
                /// failure is logged.
                /// </summary>
                public void setcurrentPlay(litergi lit, listboxItemExtended newitem)
                {
                    try
                    {
                        if (activeitem != null)
                        if (activeitem != newitem)
                        {
                            Activeplayer.Stop();
                            activeitem.resetview();
                        }


                        string mscfolder = lit.Melodie;

                        string path = lit.Opname;
                      
                        SetWoorde(lit);
                        currentHightRatio = lit.HightRatio;
                        bool intro = lit.PlayIntro;
                        bool slot = lit.PlaySlot;


                        Dictionary<string, string> playlist = new Dictionary<string, string>();
                       
                        //make list of melodies to preload in play list properly

                        string melodie = mscfolder.Substring(mscfolder.IndexOf(' ') + 1);


                        List<string> ToPreload = new List<string>();
                        

                        // Part files are named from the text after the first space of Melodie,
                        // under singsaamDB\path; with no space, IndexOf gives -1 and the whole
                        // string is used. With intro and slot both set and four verses, the list
                        // reads i, v, v, v, s, because the verse file is added one time fewer than
                        // the verse count.
                        if (intro)
                        {
                            ToPreload.Add(CurrentDirectory + "\\singsaamDB\\" + path + "\\" + melodie + "i.mp3");
                        }

                        for (int i = 0; i < lit.verseList.Count - 1; i++)
                        {
                            ToPreload.Add(CurrentDirectory + "\\singsaamDB\\" + path + "\\" + melodie + "v.mp3");
                        }

                        if (slot)
                        {
                            ToPreload.Add(CurrentDirectory + "\\singsaamDB\\" + path + "\\" + melodie + "s.mp3");
                        }

                        //set wordes if verseslides
                        SetWoorde(lit);

                        // The list name is chosen from the lowercase recording path. Each matching
                        // substring overrides those checked before it, so when several match, the
                        // last check in this order wins. When none match, the default stays.
                        string Preload = "Pitatron";
                        if (path.ToLower().Contains("huis"))
                            Preload = "PitatrHo";
                        if (path.ToLower().Contains("kerk"))
                            Preload = "PitatrKo";
                        if (path.ToLower().Contains("koos"))
                            Preload = "PitaKvdB";
                        if (path.ToLower().Contains("byble"))
                            Preload = "PitatrBM";

                        //end:make list of melodies to preload in play list properly


                        string preloadpath = SytaNor.ssSetter.createTmpList(CurrentDirectory, ToPreload, Preload);

                        // The player gets a single entry whose path is the temporary list file
                        // that createTmpList returned.
                        playlist.Add(lit.previewDisplay, preloadpath);

                        activeitem = newitem;
                        Activeplayer.Speed = lit.speed;


                        Activeplayer.PopulatePlaylist(playlist);
                    }
                    catch (Exception ex)
                    {
                        SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
                    }
                }

                /// <summary>
                /// Builds a key prefix for the item and looks up the words of each verse in
                /// _MelodieDB.PS_Woorde. It inserts one word slide per verse after the current
                /// slide, replacing earlier word slides, and ends with a repaint.
                /// </summary>
                private void SetWoorde(litergi lit)
                {
                    //get wordes 



                    //build melodie from ps part
                    string ps = lit.Ps.Substring(lit.Ps.IndexOf(" ") + 1);
                    //remove x if found
                    string xSuffix = "";
                    // An x is taken out of the number and kept as a suffix, so "5x" becomes "5"
                    // here and "005x" once padded.
                    if (ps.ToLower().Contains("x"))
                    {
                        xSuffix = "x";
                        ps = ps.Replace("x", "");
                    }

                    string ItemBuilder = "";

                    // Psalm and Lied names both contain an "l". The prefix letter is "p" or "l",
                    // and the number is zero-padded to three digits before the ":". For example, a
                    // Ps of "Ps 23" on a Psalm gives "p023:", and "Ps 5x" gives "p005x:". A number
                    // of four or more characters adds nothing after the letter.
                    if (lit.previewDisplay.ToLower().Contains("l"))
                    {
                        if (lit.previewDisplay.Contains("Psalm"))
                            ItemBuilder = "p";
                        if (lit.previewDisplay.Contains("Lied"))
                        {
                            ItemBuilder = "l";
                        }

                        if (ps.Length == 1)
                        {
                            ItemBuilder = ItemBuilder + "00" + ps + xSuffix + ":";
                        }
                        else if (ps.Length == 2)
                        {

                            ItemBuilder = ItemBuilder + "0" + ps + xSuffix + ":";

                        }
                        else if (ps.Length == 3)
                        {
                            ItemBuilder = ItemBuilder + ps + xSuffix + ":";
                        }
                    }





                    //skrifberyming:memberwo

                    if (lit.previewDisplay.Contains("Skrifberyming"))
                    {
                        // For Skrifberyming items the number is replaced by the PS value of the
                        // matching SB_listpsvm row. The row is matched on OuNommer when the
                        // display has no "-", and otherwise on PSDisplay against the full lit.Ps.
                        if (!lit.previewDisplay.Contains("-"))
                            ps = _MelodieDB.SB_listpsvm.FirstOrDefault(f => f.OuNommer == ps).PS;
                        else
                            ps = _MelodieDB.SB_listpsvm.FirstOrDefault(f => f.PSDisplay == lit.Ps).PS;

                        // The prefix restarts as "s". The part from the first "-" is set aside,
                        // the first character is dropped, and the rest is padded to two digits.
                        // For example, a PS of "X7-2" gives "-2" set aside and "7" left, so the
                        // prefix becomes "s07-2:".
                        ItemBuilder = "s";
                        string stringout = ps.Substring(ps.IndexOf('-'));
                        ps = ps.Remove(0, 1);
                        ps = ps.Replace(stringout, "");


                        if (ps.Length == 1)
                        {
                            ItemBuilder = ItemBuilder + "0" + ps + stringout + ":";
                        }
                        else if (ps.Length == 2)
                        {
                            ItemBuilder = ItemBuilder + ps + stringout + ":";
                        }


                    }

                    // Old word slides are removed before the count is taken, so hasproj reflects
                    // image slides only. With no image slides, the new words are appended in order
                    // instead of inserted.
                    removeWoordeSlides();
                    bool hasproj = true;


                    if (projecterDisplys.Count() == 0)
                        hasproj = false;


                    //if verse process
                    for (int i = 0; i < lit.verseList.Count; i++)
                    {
                        // Each verse becomes a key. " (Halwe Vers)" is dropped, "Keer Vers" maps
                        // to "kv", and any other verse keeps the text after its first space,
                        // padded to two digits. For example, on prefix "p023:", "Vers 3" gives
                        // "p023:03" and "Vers 12 (Halwe Vers)" gives "p023:12".
                        string verse = lit.verseList[i].ToString();
                        verse = verse.Replace(" (Halwe Vers)", "");
                        string key = "";
                        if (verse == "Keer Vers")
                        {
                            key = ItemBuilder + "kv";

                        }
                        else
                        {
                            verse = verse.Substring(verse.IndexOf(" ")).Trim();
                            if (verse.Length == 1)
                                key = ItemBuilder + "0" + verse;
                            else
                                key = ItemBuilder + verse;

                        }
                        List<string> mywords = _MelodieDB.PS_Woorde[key];
                        // Slides are inserted in verse order right after the current slide. For
                        // example, at index 4, three verses land at 5, 6 and 7. With an empty list,
                        // or a current slide past its end, they are simply appended; before its
                        // start, they go first.
                        if (hasproj)
                            projecterDisplys.Insert(Math.Min(Math.Max(CurrentSideIndex + 1, 0) + i, projecterDisplys.Count), setupDisplay(lit._DisplayinfoInfo, mywords));
                        else
                            projecterDisplys.Add(setupDisplay(lit._DisplayinfoInfo, mywords));
                    }

                    UpdateDisplay();

                }

                /// <summary>
                /// Keeps only the displays that have a CurrentImage, as a new list. SetWoorde calls
                /// this before inserting, so words from a previous selection do not pile up.
                /// </summary>
                private void removeWoordeSlides()
                {
                    projecterDisplys = projecterDisplys.Where(p => p.CurrentImage != null).ToList();

                }

                /// <summary>
                /// Builds one word slide. It sets the lines, takes the layout grid from the display
                /// info (rows top, DispH, bottom; columns right, DispW, left) and applies style and
                /// font. It also stores the info as CurrentdisplayinfoInfo, which
                /// SetProjecterDisplay reads later.
                /// </summary>
                private frmMasterDisplay setupDisplay(DisplayinfoInfo displayinfoInfo, List<string> mywords)
                {
                    CurrentdisplayinfoInfo = displayinfoInfo;
                    frmMasterDisplay display = new frmMasterDisplay();

                    display.SetWoorde(mywords, true);
                    GridLines lines = new GridLines();
                    lines.MHR0 = displayinfoInfo.Top;
                    lines.MHR1 = displayinfoInfo.DispH;
                    lines.MHR2 = displayinfoInfo.Bottom;
                    lines.MWC0 = displayinfoInfo.right;
                    lines.MWC1 = displayinfoInfo.DispW;
                    lines.MWC2 = displayinfoInfo.left;
                    display.SetAndApplyStyle(-1, displayinfoInfo.MyFontInfo, lines);
                    display.displayinfoInfo = displayinfoInfo;

                    return display;
                }



                /// <summary>
                /// When a projector display is set, applies woorde, the current display info and
                /// currentHightRatio to it. It shows the projector form while preview is checked.
                /// </summary>
                private void setupDisplay(DisplayinfoInfo displayinfoInfo)
                {

                    CurrentdisplayinfoInfo = displayinfoInfo;
                    if (projecterDisplay != null)
                    {


                        projecterDisplay.Name = "projecterDisplay";
                        projecterDisplay.SetWoorde(woorde,  true);
                        GridLines lines = new GridLines();
                        lines.MHR0 = CurrentdisplayinfoInfo.Top;
                        lines.MHR1 = CurrentdisplayinfoInfo.DispH;
                        lines.MHR2 = CurrentdisplayinfoInfo.Bottom;
                        lines.MWC0 = CurrentdisplayinfoInfo.right;
                        lines.MWC1 = CurrentdisplayinfoInfo.DispW;
                        lines.MWC2 = CurrentdisplayinfoInfo.left;
                        projecterDisplay.SetAndApplyStyle(currentHightRatio, CurrentdisplayinfoInfo.MyFontInfo, lines);


                    }
                    if (cbPreview.IsChecked == true)
                       projecter.Show();
                }


                public void SetAppType(string AppType)
                {
                    this.AppType = AppType;
                }
                #endregion
                #endregion

                public string AppType { get; set; }

                /// <summary>
                /// Records only the command and the play mode. currentPlaygroup is not changed and
                /// nothing starts here; the play mode takes effect when the player next reports a
                /// stopped file.
                /// </summary>
                internal void SetcurrentCommand(Commands command, sPlayCommands playcommand)
                {
                    currentCommand = command;
                    currentPlayCommand = playcommand;

                    switch (currentPlaygroup)
                    {
                        case splayGroups.voorspel:
                            break;
                        case splayGroups.extra:
                            break;
                        case splayGroups.kollekte:
                            break;
                        case splayGroups.liturgie:
                            break;
                        case splayGroups.naspel:
                            break;

                        default:
                            break;
                    }



                    if (command == Commands.Stop || command == Commands.FailStop)
                    {
                    }
                }

                public void resetSelected()
                {
                }

                public void setselectedlist()
                {
                    resetSelected();
                }

                #region extras

                /// <summary>
                /// The group follows the list that last got keyboard focus, matched by the list's
                /// Name, so AdvancedControls commands act on that list. A name not in the switch
                /// leaves the group as it was.
                /// </summary>
                private void listbox_GotFocus(object sender, RoutedEventArgs e)
                {



                    string listName = (sender as ListBox).Name;

                    switch (listName)
                    {
                        case "lbExtra":
                            currentPlaygroup = splayGroups.extra;
                            break;
                        case "lbKolekte":
                            currentPlaygroup = splayGroups.kollekte;
                            break;
                        case "lblit":
                            currentPlaygroup = splayGroups.liturgie;
                            break;
                        case "lbNaspel":
                            currentPlaygroup = splayGroups.naspel;
                            break;
                        case "lbVoorSang":
                            currentPlaygroup = splayGroups.voorafsang;
                            break;
                        case "lbVoorSpel":
                            currentPlaygroup = splayGroups.voorspel;
                            break;

                        default:
                            break;
                    }
                }

                internal void SetCurrentDirectory(string CurrentDirectory)
                {
                    this.CurrentDirectory = CurrentDirectory;
                }

                public string CurrentDirectory { get; set; }

                /// <summary>
                /// Switches the presentation view on and loads the single prepared pair as the
                /// playlist, at the item's speed. Unlike the other litergi overload, it does not
                /// stop a previous item, rebuild words or change activeitem.
                /// </summary>
                public void setcurrentPlay(litergi lit, listboxItemExtended listboxItemExtended, KeyValuePair<string, string> Preload)
                {
                    ShowPresintation.IsChecked = true;

                                   
                    Activeplayer.Speed = lit.speed;
                          

                        Activeplayer.PopulatePlaylist(new Dictionary<string, string> { { Preload.Key, Preload.Value } });
                    
                }

                /// <summary>
                /// The form that cbPreview shows and hides, and that StopPlayer hides.
                /// </summary>
                internal void SetProjecter(System.Windows.Forms.Form projecter)
                {
                    this.projecter = projecter;
                }

                /// <summary>
                /// Hands the projector display the current font, height ratio, grid lines and
                /// words. The display is stored first, so it stays set even when
                /// CurrentdisplayinfoInfo is missing and the rest fails.
                /// </summary>
                internal void SetProjecterDisplay(frmMasterDisplay projDis)
                {
                    try
                    {
                        projecterDisplay = projDis;
                        projecterDisplay.currentFont = CurrentdisplayinfoInfo.MyFontInfo;
                        projecterDisplay.CalcHeight = currentHightRatio;
                        try
                        {
                            GridLines lines = new GridLines();
                            lines.MWC0 = CurrentdisplayinfoInfo.left;
                            lines.MWC1 = CurrentdisplayinfoInfo.DispW;
                            lines.MWC2 = CurrentdisplayinfoInfo.right;

                            lines.MHR0 = CurrentdisplayinfoInfo.Top;
                            lines.MHR1 = CurrentdisplayinfoInfo.DispH;
                            lines.MHR2 = CurrentdisplayinfoInfo.Bottom;

                            projecterDisplay.updateDisplayLines(lines);
                        }
                        catch (Exception ex)
                        {

                        }

                        projecterDisplay.SetWoorde(woorde,  true);
                    }
                    catch (Exception exp)
                    {
                    }
                }

                public System.Windows.Forms.Form projecter { get; set; }

                public frmMasterDisplay projecterDisplay { get; set; }

                /// <summary>
                /// Ordered slide list that CurrentSideIndex points into: image slides from
                /// setDiens, with word slides from SetWoorde inserted after the current slide.
                /// </summary>
                public List<frmMasterDisplay> projecterDisplys { get; set; }

                /// <summary>
                /// Display info of the last word slide built; SetProjecterDisplay takes its font
                /// and grid from here.
                /// </summary>
                public DisplayinfoInfo CurrentdisplayinfoInfo { get; set; }

                public List<string> woorde { get; set; }

                /// <summary>
                /// Height ratio of the last litergi item selected or played. The projector display
                /// receives it in SetProjecterDisplay and setupDisplay.
                /// </summary>
                public double currentHightRatio { get; set; }



                /// <summary>
                /// Item panels and play-list panels each show one list at a time, so one panel of
                /// each kind can be visible together. The three item buttons set CurrentSellection,
                /// which DoPlay reads for Return; the three play-list buttons leave it as it was.
                /// </summary>
                private void btnVoorSang_Click(object sender, RoutedEventArgs e)
                {
                    CurrentSellection = Selections.voorafsang;
                    resetItemsPanels();
                    resetbuttons();
                    btnVoorSang.FontWeight = FontWeights.Bold;
                    SetAsSelectedButton(btnVoorSang);
                    lbVoorSang.Visibility = Visibility.Visible;
                }

                private void btnDiens_Click(object sender, RoutedEventArgs e)
                {
                    CurrentSellection = Selections.liturgie;
                    resetItemsPanels();
                    resetbuttons();
                    SetAsSelectedButton(btnDiens);
                    lblit.Visibility = Visibility.Visible;
                }

                /// <summary>
                /// Marks the chosen panel button. resetbuttons, called just before, gives every
                /// button the plain look, so only one stands out.
                /// </summary>
                private void SetAsSelectedButton(System.Windows.Controls.Button _myButton)
                {
                    _myButton.Foreground = new SolidColorBrush(Colors.Brown);
                    _myButton.Padding = new Thickness(5, 5, 5, 5);
                    _myButton.FontSize = 23;
                    _myButton.FontWeight = FontWeights.ExtraBold;
                }

                private void btnExtra_Click(object sender, RoutedEventArgs e)
                {
                    CurrentSellection = Selections.extra;
                    resetItemsPanels();
                    resetbuttons();
                    btnExtra.FontWeight = FontWeights.Bold;
                    SetAsSelectedButton(btnExtra);
                    lbExtra.Visibility = Visibility.Visible;
                }

                /// <summary>
                /// Play-list panel button. It hides the other play-list panels, which btnPlay_Click
                /// checks in order to decide what to load.
                /// </summary>
                private void btnVoorspel_Click(object sender, RoutedEventArgs e)
                {   resetPlayListPanels();
                    resetbuttons();
                    btnVoorspel.FontWeight = FontWeights.Bold;
                    SetAsSelectedButton(btnVoorspel);
                    lbVoorSpel.Visibility = Visibility.Visible;
                }

                private void btnkollekte_Click(object sender, RoutedEventArgs e)
                {
                    resetPlayListPanels();
                    resetbuttons();
                    btnkollekte.FontWeight = FontWeights.Bold;
                    SetAsSelectedButton(btnkollekte);
                    lbKolekte.Visibility = Visibility.Visible;
                }

                private void btnNaspel_Click(object sender, RoutedEventArgs e)
                {
                    resetPlayListPanels();
                    resetbuttons();
                    btnNaspel.FontWeight = FontWeights.Bold;
                    SetAsSelectedButton(btnNaspel);
                    lbNaspel.Visibility = Visibility.Visible;
                }

                private void resetPlayListPanels()
                {
                    lbVoorSpel.Visibility = Visibility.Collapsed;
                    lbKolekte.Visibility = Visibility.Collapsed;
                    lbNaspel.Visibility = Visibility.Collapsed;
                }

                private void resetItemsPanels()
                {
                    lbVoorSang.Visibility = Visibility.Collapsed;
                    lblit.Visibility = Visibility.Collapsed;
                    lbExtra.Visibility = Visibility.Collapsed;
                }

                private void resetbuttons()
                {
                    btnkollekte.FontWeight = FontWeights.Normal;
                    btnkollekte.Foreground = new SolidColorBrush(Colors.Black);
                    btnkollekte.Padding = new Thickness(5, 5, 5, 5);
                    btnkollekte.FontSize = 20;

                    btnVoorspel.FontWeight = FontWeights.Normal;
                    btnVoorspel.Foreground = new SolidColorBrush(Colors.Black);
                    btnVoorspel.Padding = new Thickness(5, 5, 5, 5);
                    btnVoorspel.FontSize = 20;

                    btnNaspel.FontWeight = FontWeights.Normal;
                    btnNaspel.Foreground = new SolidColorBrush(Colors.Black);
                    btnNaspel.Padding = new Thickness(5, 5, 5, 5);
                    btnNaspel.FontSize = 20;


                    btnDiens.FontWeight = FontWeights.Normal;
                    btnDiens.Foreground = new SolidColorBrush(Colors.Black);
                    btnDiens.Padding = new Thickness(5, 5, 5, 5);
                    btnDiens.FontSize = 20;


                    btnVoorSang.FontWeight = FontWeights.Normal;
                    btnVoorSang.Foreground = new SolidColorBrush(Colors.Black);
                    btnVoorSang.Padding = new Thickness(5, 5, 5, 5);
                    btnVoorSang.FontSize = 20;


                    btnExtra.FontWeight = FontWeights.Normal;
                    btnExtra.Foreground = new SolidColorBrush(Colors.Black);
                    btnExtra.Padding = new Thickness(5, 5, 5, 5);
                    btnExtra.FontSize = 20;
                }
                #endregion

                protected override void OnKeyDown(KeyEventArgs e)
                {
                    if ((Keyboard.IsKeyDown(Key.D) && Keyboard.IsKeyDown(Key.D1)))
                    {

                    }

                    base.OnKeyDown(e);
                }


                private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
                {
                    // Every key restarts the shortcut timer and passes through PopulateKeyDisplay,
                    // command keys included, so a typed number is read one second after the last
                    // key.
                    dispatcherTimer.Stop();
                    #region numbers for shortcut
                    dispatcherTimer.Start();
                    PopulateKeyDisplay(e.Key);
                    #endregion
                    

                    System.Windows.Controls.Button _btn;

                    #region short cuts

                    // The checks read Keyboard.IsKeyDown rather than e.Key, so the first held key
                    // in this order wins. H and M toggle cbHerhaal and cbMeng, the arrows step the
                    // slides, and F2 to F7 pick panels. F12 toggles cbPreview, V and P check
                    // ShowPresintation, and B checks ShowBlank. Return asks DoPlay, and S and F
                    // pick btnStop and btnFaidStop. e.Handled is never set, so the key still
                    // travels on to the focused element.
                    if (Keyboard.IsKeyDown(Key.H))

                        cbHerhaal.IsChecked = !cbHerhaal.IsChecked;
                    else if (Keyboard.IsKeyDown(Key.M))
                        cbMeng.IsChecked = !cbMeng.IsChecked;
                    else
                    {
                        _btn = new System.Windows.Controls.Button();
                        if (Keyboard.IsKeyDown(Key.Right)) _btn = btnNext;
                        else if (Keyboard.IsKeyDown(Key.Left)) _btn = btnBack;

                        else if (Keyboard.IsKeyDown(Key.F2)) _btn = btnVoorSang;
                        else if (Keyboard.IsKeyDown(Key.F3)) _btn = btnDiens;
                        else if (Keyboard.IsKeyDown(Key.F4)) _btn = btnExtra;

                        else if (Keyboard.IsKeyDown(Key.F5)) _btn = btnVoorspel;
                        else if (Keyboard.IsKeyDown(Key.F6)) _btn = btnkollekte;
                        else if (Keyboard.IsKeyDown(Key.F7)) _btn = btnNaspel;
                        else if (Keyboard.IsKeyDown(Key.F12)) //preview
                        {
                            cbPreview.IsChecked = !cbPreview.IsChecked;
                            _btn = null;
                        }
                        else if (Keyboard.IsKeyDown(Key.V))
                        {
                            ShowPresintation.IsChecked = true;
                            _btn  = null;
                        }
                        else if (Keyboard.IsKeyDown(Key.B))
                        { 
                            ShowBlank.IsChecked = true;
                            _btn  = null;
                        }
                        else if (Keyboard.IsKeyDown(Key.P))
                        {                            
                            ShowPresintation.IsChecked = true;
                            _btn  = null;
                        }
                        else if (Keyboard.IsKeyDown(Key.Return))
                        {
                            _btn = DoPlay();
                        }
                         
                        else if (Keyboard.IsKeyDown(Key.S)) _btn = btnStop;
                        else if (Keyboard.IsKeyDown(Key.F)) _btn = btnFaidStop;
                        else
                        {
                            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                            {
                            }
                        }
                        // Raising ClickEvent runs the chosen button's Click handlers. Keys that
                        // set _btn to null have already done their work above.
                        if (_btn != null) _btn.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));

                    }
                    #endregion
                }

                /// <summary>
                /// Item lists play their selected item directly and return null so no button is
                /// clicked. Any other selection returns btnPlay to be clicked. With no item selected
                /// nothing plays.
                /// </summary>
                private System.Windows.Controls.Button DoPlay()
                {
                    if (CurrentSellection == Selections.extra)
                    {
                        if (lbExtra.SelectedItem != null)
                            (lbExtra.SelectedItem as listboxItemExtended).doPlay();
                        return null;
                    }
                    else if (CurrentSellection == Selections.liturgie)
                    {
                        if (lblit.SelectedItem != null)
                            (lblit.SelectedItem as listboxItemExtended).doPlay();
                        return null;
                    }
                    else if (CurrentSellection == Selections.voorafsang)
                    {
                        if (lbVoorSang.SelectedItem != null)
                            (lbVoorSang.SelectedItem as listboxItemExtended).doPlay();
                        return null;
                    }
                    else
                    { 
                        return btnPlay; 
                    
                    
                    }
                }

                /// <summary>
                /// D0 to D9 are named "D" plus a digit and NumPad0 to NumPad9 are "NumPad" plus a
                /// digit, so both add just the digit. For example, D4 then NumPad7 gives "47". Any
                /// other key replaces the text with its name, such as "Return".
                /// </summary>
                private void PopulateKeyDisplay(Key key)
                {
                    string _key =key.ToString();
                    if (_key.Length == 2 && _key[0]=='D')
                    {
                        ShortcutText = ShortcutText + _key.Replace("D", "");
                    }
                    else if (_key.Contains("NumPad"))
                    {
                        ShortcutText = ShortcutText + _key.Replace("NumPad", "");
                    }
                    else
                        ShortcutText = key.ToString();
                }

                /// <summary>
                /// Each step changes CurrentSideIndex, whose callback repaints the panels. No bound
                /// is applied, so stepping past either end shows blank panels until the index comes
                /// back.
                /// </summary>
                private void btnNext_Click(object sender, RoutedEventArgs e)
                {
                    CurrentSideIndex = CurrentSideIndex + 1;
                }

                public int Currentstartslide { get; set; }

                private void btnBack_Click(object sender, RoutedEventArgs e)
                {
                    CurrentSideIndex = CurrentSideIndex - 1;
                }

                private void Woorde_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
                {


                }

                /// <summary>
                /// The first visible play-list panel, checked in the order lbVoorSpel, lbKolekte,
                /// lbNaspel, is loaded from its selection onward. With none visible, the player
                /// plays whatever it already had. Playing goes through ssGlobal.SlidesUI.
                /// </summary>
                private void btnPlay_Click(object sender, RoutedEventArgs e)
                {

                    if (lbVoorSpel.Visibility == Visibility.Visible)

                        setcurrentPlay(lbVoorSpel);
                    else
                    if (lbKolekte.Visibility == Visibility.Visible)

                        setcurrentPlay(lbKolekte);
                    else
                    if (lbNaspel.Visibility == Visibility.Visible)

                        setcurrentPlay(lbNaspel);


                    ssGlobal.SlidesUI.PlayPlayer();





                }

                /// <summary>
                /// Queues the selected entry and every later one, using the plain-name path rule of
                /// the folder overload. For example, with five entries and index 2 selected,
                /// entries 2, 3 and 4 are queued; with cbEnkel checked, only entry 2 is queued.
                /// With no selection, Items[-1] throws, the error is logged and the player's
                /// playlist is left as it was.
                /// </summary>
                private void setcurrentPlay(ListBox mylistbox)
                {

                    try
                    {



                        Dictionary<string, string> playlist = new Dictionary<string, string>();

                        for (int i = mylistbox.SelectedIndex; i < mylistbox.Items.Count; i++)
                        {
                            object myitem = mylistbox.Items[i];
                            string item = myitem.ToString();
                            string mscfolder = item.Remove(item.LastIndexOf("("));
                            //remove the strtnumber pasa(01,)
                            mscfolder += "Music";
                            //create melodie folder path pasa(01,)Music

                            item = item.Replace(':', '.');
                            mscfolder = mscfolder.Replace(':', '.');


                            string mp3path = CurrentDirectory + "\\singsaamDB\\LoadedMusic\\" + item + "\\" + mscfolder + ".mp3";
                            playlist.Add(item, mp3path);
                            if (cbEnkel.IsChecked == true)
                            {
                                break;
                            }

                        }

                        Activeplayer.Speed = 1.0;


                        Activeplayer.PopulatePlaylist(playlist);
                    }
                    catch (Exception ex)
                    {
                        SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
                    }


                }

                /// <summary>
                /// The play mode is cleared before stopping, so the player's stop report does not
                /// start the next item. Unlike StopPlayer, this leaves activeitem's view and the
                /// projector form as they are.
                /// </summary>
                private void btnStop_Click(object sender, RoutedEventArgs e)
                {
                    currentPlayCommand = sPlayCommands.none;
                    Activeplayer.Stop();
                }

                /// <summary>
                /// Only the player fades here. currentPlayCommand is kept, so when the fade ends
                /// and the player reports a stopped file, a recorded sequence or random mode can go
                /// on to the next item.
                /// </summary>
                private void btnFaidStop_Click(object sender, RoutedEventArgs e)
                {
                    Activeplayer.fadeStop();
                }

                /// <summary>
                /// Copies the box state to the player. Testing IsChecked instead of assuming a
                /// check lets the same handler also serve unchecking.
                /// </summary>
                private void cbHerhaal_Checked(object sender, RoutedEventArgs e)
                {
                    if (cbHerhaal.IsChecked == true)
                        Activeplayer.Herhaal = true;
                    else
                        Activeplayer.Herhaal = false;
                }

                private void cbMeng_Checked(object sender, RoutedEventArgs e)
                {
                    if (cbMeng.IsChecked == true)
                        Activeplayer.Meng = true;
                    else
                        Activeplayer.Meng = false;
                }

                /// <summary>
                /// Only the first newly selected item counts. An item with a litergi rebuilds its
                /// word slides and sets the height ratio for the projector; extra items carry none
                /// and change nothing.
                /// </summary>
                private void lb_SelectionChanged(object sender, SelectionChangedEventArgs e)
                {

                    if (e.AddedItems.Count > 0 && (e.AddedItems[0] as listboxItemExtended).lit != null)
                    {
                        SetWoorde((e.AddedItems[0] as listboxItemExtended).lit);
                        currentHightRatio = (e.AddedItems[0] as listboxItemExtended).lit.HightRatio;



                    }
                }

                /// <summary>
                /// The two radio buttons share this handler, which switches the projector display
                /// between its filled and blank views. With no projector display set, nothing
                /// changes.
                /// </summary>
                private void Show_Checked(object sender, RoutedEventArgs e)
                {
                    if ((sender as System.Windows.Controls.RadioButton) == ShowPresintation)
                        SwitchToWoorde();
                    else if ((sender as System.Windows.Controls.RadioButton) == ShowBlank)
                        SwitchToBlank();
                }

                private void SwitchToBlank()
                {

                    if (projecterDisplay != null)
                        projecterDisplay.SwitchToBlank();


                }

                private void SwitchToWoorde()
                {

                    if (projecterDisplay != null)
                        projecterDisplay.SwitchToFilled();


                }

                private void SwitchToPresintation()
                {

                    if (projecterDisplay != null)
                        projecterDisplay.SwitchToFilled();
                }

                /// <summary>
                /// Only the form is hidden; the slide list and the projector display keep their
                /// content.
                /// </summary>
                private void cbPreview_Unchecked(object sender, RoutedEventArgs e)
                {

                    if (projecter != null)
                        projecter.Hide();
                    this.Focusable = true;
                }

                private void cbPreview_Checked(object sender, RoutedEventArgs e)
                {
                    // Nothing to show until the host has set the projector and its display.
                    if (projecter == null || projecterDisplay == null)
                        return;
                    // Shows the form and matches its blank state to ShowBlank, then puts the
                    // current slide on it.
                    projecter.Show();
                    projecterDisplay.ISBlank(ShowBlank.IsChecked);
                    // Only an index inside projecterDisplys is shown; otherwise the projector
                    // keeps its previous content.
                    if (CurrentSideIndex >= 0 && CurrentSideIndex < projecterDisplys.Count)
                        projecterDisplay.setContent(projecterDisplys[CurrentSideIndex]);

                    this.Focusable = true;
                }

                /// <summary>
                /// Internal variable to save the contoller's selection
                /// </summary>
                public Selections CurrentSellection { get; set; }

    }
    #endregion
}
