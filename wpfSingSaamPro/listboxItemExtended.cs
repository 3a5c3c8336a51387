/*
 * A list box item with play, pause, stop and fade-stop buttons that forwards each click to the
 * control hosting it, either an ssUI or a KitsSpeel, whose player does the work. On the first
 * layout pass that completes after its template is applied, it finds the host by walking up its
 * parents and wires the four buttons it finds by name in the visual tree. Play hands the host
 * either the litergi in lit together with Preload, or ItemHeading; the other buttons call the
 * host's player directly and switch the Play and Pause buttons' visibility. PreLoadLit builds
 * Preload beforehand from a litergi's audio file paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using BasicDAL;


using System.Security.Cryptography;
using System.Xml.Serialization;
using Microsoft.Win32;

using SolvoVo;
using SytaNor;
namespace wpf_Sing_Saam_Pro
{
    public class listboxItemExtended : ListBoxItem
    {
       
        /// <summary>
        /// These four are null until the first layout pass finds them in the template.
        /// </summary>
        Button btnPlay;
        Button btnPouse;
        Button btnStop;
        Button btnfadeStop;

        /// <summary>
        /// SetParent fills only one of ParentControl and KitsParentControl, chosen by ParentType.
        /// The click handlers use ParentControl when it is not null and fall back to
        /// KitsParentControl otherwise.
        /// </summary>
        ssUI ParentControl;
        ListBox ParentListbox;

        /// <summary>
        /// Set by PreLoadLit: the key is the litergi's previewDisplay and the value is the string
        /// returned by ssSetter.createTmpList. btnplay_Click passes it to the host.
        /// </summary>
        public KeyValuePair<string, string> Preload { get; set; }
        /// <summary>
        /// Registered as a dependency property so ItemHeading can take part in binding and styling;
        /// until set it reads "Test".
        /// </summary>
        public static readonly DependencyProperty ItemHeadingProperty = DependencyProperty.Register("ItemHeading", typeof(string), typeof(listboxItemExtended), new UIPropertyMetadata("Test"));
        
        public string ItemHeading
        {
            get
            {
                return (string)GetValue(ItemHeadingProperty);
            }
            set
            {
                SetValue(ItemHeadingProperty, value);
            }
        }

        public int fileID { get; set; }

        public int shortcutindex { get; set; }

        /// <summary>
        /// When set, Play sends this litergi to the host. When null, Play falls back to ItemHeading
        /// and goes through ParentControl only.
        /// </summary>
        public litergi lit { get; set; }

        /// <summary>
        /// Runs once for the type. A failure is logged instead of rethrown, because an exception
        /// escaping a static constructor would otherwise surface as a TypeInitializationException
        /// on first use of the class.
        /// </summary>
        static listboxItemExtended()
        {
            try
            {
                //You must provide a custom style for this User Control 
                DefaultStyleKeyProperty.OverrideMetadata(typeof(listboxItemExtended),
                    new FrameworkPropertyMetadata(typeof(listboxItemExtended)));
            }
            catch (Exception ex)
            {
                ssEventLog.logerror(ex);
            }
        }

        /// <summary>
        /// Subscribes to the layout pass that follows template application, because the named
        /// buttons exist in the visual tree only once the template is in place.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            
            this.LayoutUpdated += new EventHandler(listboxItemExtended_LayoutUpdated);
            
        }

        /// <summary>
        /// Runs on every layout pass until one gets through without an exception. The -= before
        /// each += leaves at most one Click handler on each button when this repeats. If any lookup
        /// or wiring step throws, the error is logged and the unsubscribe at the end is skipped, so
        /// the next layout pass tries again.
        /// </summary>
        void listboxItemExtended_LayoutUpdated(object sender, EventArgs e)
        {
            try
            {
                SetParent();

                btnPlay = FindVisualChildByName<Button>(this, "btnPlay");
                btnPlay.Click -= new RoutedEventHandler(btnplay_Click);
                btnPlay.Click += new RoutedEventHandler(btnplay_Click);

                btnStop = FindVisualChildByName<Button>(this, "btnStop");
                btnStop.Click -= new RoutedEventHandler(btnStop_Click);
                btnStop.Click += new RoutedEventHandler(btnStop_Click);


                btnPouse = FindVisualChildByName<Button>(this, "btnPause");
                btnPouse.Click -= new RoutedEventHandler(btnPouse_Click);
                btnPouse.Click += new RoutedEventHandler(btnPouse_Click);

                btnfadeStop = FindVisualChildByName<Button>(this, "btnFadeStop");
                btnfadeStop.Click -= new RoutedEventHandler(btnfadeStop_Click);
                btnfadeStop.Click += new RoutedEventHandler(btnfadeStop_Click);
                
                // Unhooks only after all four buttons are wired. LayoutUpdated fires for any
                // layout change in the window, so staying subscribed would repeat the search each
                // time.
                this.LayoutUpdated -= new EventHandler(listboxItemExtended_LayoutUpdated);
            }
            catch (Exception ex)
            {
                ssEventLog.logerror(ex,CurrentDirectory);
            }
        }

        /// <summary>
        /// Walks up the chain of parents to the host: the KitsSpeel for "KitsSing", the ssUI
        /// otherwise. The hosts nest their lists at different depths.
        /// </summary>
        void SetParent()
        {
            // Expects the item's logical parent to be a ListBox; the loop then follows Parent
            // upward from there.
            ParentListbox = (ListBox)this.Parent;
            FrameworkElement host = ParentListbox;
            while (!(host is KitsSpeel) && !(host is ssUI))
                host = (FrameworkElement)host.Parent;
            // ParentType only decides which field receives the host that the loop stopped at.
            if (ParentType == "KitsSing")
                KitsParentControl = (KitsSpeel)host;
            else
                ParentControl = (ssUI)host;
        }

       
       
        private void btnfadeStop_Click(object sender, RoutedEventArgs e)
        {
            // Selects the row before the try, so the clicked item is selected even when the player
            // call fails.
            this.IsSelected = true;
            try
            {
                if (ParentControl != null)
                {
                    // Fades the player out first and only then records Stop as the host's current
                    // command, the reverse of the order btnStop_Click uses.
                    ParentControl.Activeplayer.fadeStop();
                    ParentControl.SetcurrentCommand(Commands.Stop, sPlayCommands.none);
                }
                else
                {
                    KitsParentControl.kistSpeelPlayer.fadeStop();
                    KitsParentControl.SetcurrentCommand(Commands.Stop, sPlayCommands.none);
                }
                btnPlay.Visibility = Visibility.Visible;
                btnPouse.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                ssEventLog.logerror(ex,CurrentDirectory);
            }
        }
        /// <summary>
        /// Pause leaves the host's current command unchanged, unlike stop and fade-stop. Play is
        /// shown again, so the next click goes back through btnplay_Click.
        /// </summary>
        private void btnPouse_Click(object sender, RoutedEventArgs e)
        {
            this.IsSelected = true;
            try
            {
                if (ParentControl != null)
                {
                    ParentControl.Activeplayer.pause();
                }
                else
                {
                    KitsParentControl.kistSpeelPlayer.pause();
                }
                btnPlay.Visibility = Visibility.Visible;
                btnPouse.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                ssEventLog.logerror(ex,CurrentDirectory);
            }
        }

        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            this.IsSelected = true;
            try
            {
                if (ParentControl != null)
                {
                    // The Stop command is recorded on the host before the player itself is
                    // stopped.
                    ParentControl.SetcurrentCommand(Commands.Stop, sPlayCommands.none);
                    
                    ParentControl.Activeplayer.Stop();
                }
                else
                {
                    KitsParentControl.SetcurrentCommand(Commands.Stop, sPlayCommands.none);

                    KitsParentControl.kistSpeelPlayer.Stop();
                }
                btnPlay.Visibility = Visibility.Visible;
                btnPouse.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                ssEventLog.logerror(ex,CurrentDirectory);
            }
        }
        
        /// <summary>
        /// Public, so code outside the item can put it back in the idle state: Play shown, Pause
        /// hidden.
        /// </summary>
        public void resetview()
        {
            try
            {
                btnPlay.Visibility = Visibility.Visible;
                btnPouse.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                ssEventLog.logerror(ex,CurrentDirectory);
            }
        }

        private void btnplay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.IsSelected = true;
                if (lit != null)
                {
                    if (ParentControl != null)
                    {
                        // Whichever host SetParent found receives the litergi and the Preload pair
                        // built by PreLoadLit.
                        ParentControl.setcurrentPlay(lit, this, Preload);
                        ParentControl.PlayPlayer();
                    }
                    else
                    {
                        KitsParentControl.setcurrentPlay(lit, this, Preload);
                        KitsParentControl.PlayPlayer();
                    }
                }
                else
                {
                    // Without a litergi, only the heading text is passed, and only to
                    // ParentControl.
                    ParentControl.setcurrentPlay(ItemHeading, this);
                    ParentControl.PlayPlayer();
                }
                // The swap to Pause happens only after the host accepted the request; if
                // setcurrentPlay or PlayPlayer throws, the buttons keep their state.
                btnPlay.Visibility = Visibility.Hidden;
                btnPouse.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                ssEventLog.logerror(ex,CurrentDirectory);
            }
        }

        /// <summary>
        /// Depth-first search below parent that checks each child's Name before descending into it,
        /// so the first match in pre-order wins. A child whose name matches but is not a T ends the
        /// search with null from the as cast. The method also returns null when nothing matches or
        /// parent has no children.
        /// </summary>
        static public T FindVisualChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                string controlName = child.GetValue(Control.NameProperty) as string;
                if (controlName == name)
                {
                    return child as T;
                }
                T result = FindVisualChildByName<T>(child, name);
                if (result != null)
                    return result;
            }
            return null;
        }


        /// <summary>
        /// Plays the item as its Play button does.
        /// </summary>
        internal void doPlay()
        {
            btnplay_Click(btnPlay, new RoutedEventArgs());
        }

        /// <summary>
        /// Works like btnplay_Click, but always goes through ParentControl, sends no Preload and
        /// does not select the item.
        /// </summary>
        internal void playFile()
        {
            try
            {
                if (lit != null)
                {
                    ParentControl.setcurrentPlay(lit, this);
                    ParentControl.PlayPlayer();
                }
                else
                {
                    ParentControl.setcurrentPlay(ItemHeading, this);
                    ParentControl.PlayPlayer();
                }
                btnPlay.Visibility = Visibility.Hidden;
                btnPouse.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                ssEventLog.logerror(ex,CurrentDirectory);
            }
        }

        /// <summary>
        /// Only ever disables. Passing false paints the item red and disables it; passing true
        /// changes nothing, so this never re-enables an item.
        /// </summary>
        public void setenabled(bool enabled)
        {
            if (!enabled)
            {
                this.Background = new SolidColorBrush(Colors.Red);
                this.IsEnabled = false;
            }
        }

        /// <summary>
        /// The folder passed to the error log by this class's handlers; PreLoadLit uses its own
        /// parameter of the same name instead.
        /// </summary>
        public string CurrentDirectory { get; set; }

        /// <summary>
        /// Builds the ordered list of mp3 paths for one litergi and stores it in Preload. Each path
        /// is CurrentDirectory\singsaamDB\Opname\ plus the name and a one-letter suffix. If the "s"
        /// file is missing, the list holds only the "z" file. Otherwise it holds the "i" intro if
        /// PlayIntro is set, then one "v" entry per verse, with the last verse replaced by "h" when
        /// PlayHalf is set, or else by "s" when PlaySlot is set.
        /// </summary>
        public void PreLoadLit(litergi lit, string CurrentDirectory)
        {
            string ps = lit.Ps;
            string displyFileName = lit.Melodie;
            string opname = lit.Opname;
            bool playIntro = lit.PlayIntro;
            bool playSlot = lit.PlaySlot;
            bool playHalf=lit.PlayHalf;
            
            ps = ps.Remove(0, ps.IndexOf(" ") + 1);

                // Keeps the text after the first space, for example "12 Name" becomes "Name". With
                // no space, IndexOf gives -1, so the substring starts at 0 and the whole string is
                // kept.
                string realfilename = displyFileName.Substring(displyFileName.IndexOf(' ')+1);

                List<string> filelist = new List<string>();
                bool filefound = ssGetter.CheckFileExist(opname, realfilename + "s.mp3", CurrentDirectory);
                if (!filefound)
                {
                    #region zonderwbeefile
                    filefound = ssGetter.CheckFileExist(opname, realfilename + "z.mp3", CurrentDirectory);

                    filelist.Add(CurrentDirectory + @"\singsaamDB\" + opname + @"\" + realfilename + "z.mp3");
                    #endregion
                }
                else
                {
                    #region metwbeefile
                    
                    //Intro
                    if (playIntro)
                    {
                        filelist.Add(CurrentDirectory + @"\singsaamDB\" + opname + @"\" + realfilename + "i.mp3");
                    }

                    //Verse
                    for (int i = 0; i < lit.verseList.Count - (playHalf || playSlot ? 1 : 0); i++)
                    {


                        var item = lit.verseList[i].ToString();

                        filelist.Add(CurrentDirectory + @"\singsaamDB\" + opname + @"\" + realfilename + "v.mp3");
                    }
                    //slot
                    
                    if (playHalf)
                    {
                        // PlayHalf and PlaySlot need at least one entry in verseList, because the
                        // closing entry reads its last element.
                        var item = lit.verseList[lit.verseList.Count - 1].ToString();

                        filelist.Add(CurrentDirectory + @"\singsaamDB\" + opname + @"\" + realfilename + "h.mp3");
                    }
                    else if (playSlot)
                    {
                        var item = lit.verseList[lit.verseList.Count - 1].ToString();

                        filelist.Add(CurrentDirectory + @"\singsaamDB\" + opname + @"\" + realfilename + "s.mp3");
                    }
                    #endregion
                }

                
                // The checks against Opname ignore case and are not exclusive, so when several
                // keywords match, the last matching check sets the folder; when none match, the
                // default stays.
                string tmpfolder="Pitatron";

                if (opname.ToLower().Contains("huis"))
                {
                    tmpfolder = "PitatrHo";
                }
                if (opname.ToLower().Contains("kerk"))
                {
                    tmpfolder = "PitatrKo";
                }
                if (opname.ToLower().Contains("joop"))
                {
                    tmpfolder = "PitaJvdH";
                }
                if (opname.ToLower().Contains("byble"))
                {
                    tmpfolder = "PitatrBM";
                }

                
                // createTmpList receives the paths in playback order together with the chosen
                // folder name.
                string tmpfile = ssSetter.createTmpList(CurrentDirectory, filelist, tmpfolder);

                Preload = new KeyValuePair<string, string>(lit.previewDisplay,tmpfile);
        }


        /// <summary>
        /// Read by SetParent: "KitsSing" selects KitsParentControl, and any other value, including
        /// null, selects ParentControl.
        /// </summary>
        public string ParentType { get; set; }

        public KitsSpeel KitsParentControl { get; set; }
    }
}
