/*
 * A WPF control that adds MP3 songs, with optional lyrics, to a song library under
 * CurrentDirectory\singsaamDB\LoadedMusic, and lets the user preview, rename and delete them. Each
 * saved song gets its own folder named "<title> (<duration>)" holding "<title> Music.mp3" and, if
 * words were given, "<title> Words.txt". The selection handler fills text boxes that the rename
 * and play handlers then read, so a list selection drives both of them. A bulk path fills
 * xlistMulti from a folder or a multi-file pick and copies every entry in one go. Every handler
 * catches its own exceptions and passes them to the event log along with CurrentDirectory.
 */
using BasicDAL;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace wpf_Sing_Saam_Pro
{
    /// <summary>
    /// Interaction logic for ssAddExtra.xaml
    /// </summary>
    public partial class ssAddExtra : UserControl
    {
        /// <summary>
        /// Preview player, created on the first Play click and reused after that, so its
        /// PlayStateChange handler is attached only once; the save handlers use their own local
        /// player only to read durations.
        /// </summary>
        WMPLib.WindowsMediaPlayer wplayer;


        /// <summary>
        /// Holds the library's songs as returned by get_extra_Music. OnApplyTemplate assigns a
        /// whole new dictionary rather than changing this one, so each refresh is a property change
        /// that bindings can see.
        /// </summary>
        public Dictionary<string, string> extrafilesAvalible
        {
            get { return (Dictionary<string, string>)GetValue(extrafilesAvalibleProperty); }
            set { SetValue(extrafilesAvalibleProperty, value); }
        }

        // Using a DependencyProperty as the backing store for extrafilesAvalible.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty extrafilesAvalibleProperty =
            DependencyProperty.Register("extrafilesAvalible", typeof(Dictionary<string, string>), typeof(ssAddExtra), new UIPropertyMetadata(null));

        /// <summary>
        /// Only the multi-file import writes this field; loadFolder_Click declares a local with the
        /// same name, which hides it.
        /// </summary>
        Dictionary<string, string> singleLodeFiles = new Dictionary<string, string>();
        
        
        public ssAddExtra()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lists the extra music anew. Save, rename and delete call it to refresh the list.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                // If this lookup throws, for example before CurrentDirectory is set, the previous
                // list stays in place and the error is only logged.
                extrafilesAvalible = SytaNor.ssGetter.get_extra_Music(CurrentDirectory);
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        /// <summary>
        /// Full path of the MP3 to play or copy, set either from a picked file or from the folder
        /// of the selected library song.
        /// </summary>
        public string sourcefile
        {
            get;
            set;
        }



        private void Button_Click(object sender, RoutedEventArgs e)
        {         

        }


        /// <summary>
        /// When the player reports state 8, the buttons return to the same idle state that
        /// StopMusic_Click sets, so rename and delete work again without the user pressing Stop.
        /// </summary>
        private void wplayer_PlayStateChange(int NewState)
        {
            if (NewState == 8)
            {
                PlayMusic.Visibility = System.Windows.Visibility.Visible;
                StopMusic.Visibility = System.Windows.Visibility.Hidden;
                updateFile.IsEnabled = true;
                DeleteFile.IsEnabled = true;
            }
        }

        private void LoadWords_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog file = new System.Windows.Forms.OpenFileDialog();
                file.Filter = "Text files (*.txt)|*.txt";
                System.Windows.Forms.DialogResult res = file.ShowDialog();
                if (res != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                System.IO.StreamReader sR = new System.IO.StreamReader(file.FileName);
                string line;
                while ((line = sR.ReadLine()) != null)
                {
                    // Each line is appended with "\r\n" after whatever is already in the box, so
                    // loading two files joins their text instead of replacing it.
                    this.txtWords.Text = this.txtWords.Text + line + "\r\n";

                }
                sR.Close();
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }
     
        private void LoadMusic_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog file = new System.Windows.Forms.OpenFileDialog();
                file.Filter = "MP3 Files|*.mp3";
                System.Windows.Forms.DialogResult res = file.ShowDialog();
                if (res != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                // The extension is taken from the last ".", so "a.b.mp3" gives ".mp3" and the
                // tag "a.b". Replace below removes every occurrence of that text.
                string extension = file.SafeFileName.Substring(file.SafeFileName.LastIndexOf("."));
                this.txtTag.Text = file.SafeFileName.Replace(extension, "");
                // Keeps the full path, while the tag box holds only the editable title that
                // SaveFile_Click uses for the folder and file names.
                this.sourcefile = file.FileName;
            }
            catch (Exception exc)
            {
                SytaNor.ssEventLog.logerror(exc, CurrentDirectory);
            }
        }

        private void PlayMusic_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.wplayer == null)
                {
                    this.wplayer = new WMPLib.WindowsMediaPlayer();
                    this.wplayer.PlayStateChange += wplayer_PlayStateChange;
                }
                // Setting URL loads the file and play starts it. Clicking Play again restarts from
                // the current sourcefile, which may have changed since the last play.
                this.wplayer.URL = sourcefile;
                this.wplayer.controls.play();
                this.PlayMusic.Visibility = System.Windows.Visibility.Hidden;
                this.StopMusic.Visibility = System.Windows.Visibility.Visible;
                // Rename and delete are disabled while a song plays and are turned back on by the
                // Stop button or when the song ends.
                this.updateFile.IsEnabled = false;
                this.DeleteFile.IsEnabled = false;
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
         
        }

        private void SaveFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.IO.DirectoryInfo directopryMaster = new System.IO.DirectoryInfo(CurrentDirectory + "\\singsaamDB\\LoadedMusic\\");
                // A separate player reads the duration so that the preview player's state and
                // event handler are left alone.
                WMPLib.WindowsMediaPlayer wplayer = new WMPLib.WindowsMediaPlayer();
                WMPLib.IWMPMedia media = wplayer.newMedia(sourcefile);
                string DurationString = "";
                if (media != null)
                {
                    // A durationString of "03:45" becomes "03.45", so a tag of "Song" gives the
                    // folder "Song (03.45)".
                    DurationString = media.durationString.Replace(":", ".");
                }

                if (this.txtTag.Text == "")
                {
                    System.Windows.MessageBox.Show("Geen naam nie");
                    return;
                }
                // The folder name "<title> (<duration>)" is the format the selection handler
                // parses back. If media is null, the folder ends in " ()".
                string songFolder = CurrentDirectory + "\\singsaamDB\\LoadedMusic\\" + txtTag.Text + " (" + DurationString + ")";
                // CreateDirectory does nothing if the folder already exists, and Copy is told to
                // overwrite, so saving the same title and duration again replaces the stored MP3.
                System.IO.Directory.CreateDirectory(songFolder);
                System.IO.File.Copy(this.sourcefile, songFolder + "\\" + txtTag.Text + " Music.mp3", true);
                // The list is refreshed before the words check, so it updates even when no words
                // file is written; "Gestoor" appears only when words were saved.
                OnApplyTemplate();
                // Text shorter than two characters, including empty, is treated as no words.
                if (this.txtWords.Text.Length < 2)
                {
                    return;
                }
                // StreamWriter creates the file or overwrites an existing words file for this
                // title.
                System.IO.StreamWriter fs = new System.IO.StreamWriter(songFolder + "\\" + txtTag.Text + " Words.txt");
                fs.Write(this.txtWords.Text);
                fs.Close();
                System.Windows.MessageBox.Show("Gestoor");
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both tab buttons share this handler and are told apart by their XAML Name.
                string buttonname = (sender as Button).Name.ToString();
                // Resetting first leaves only the clicked tab enlarged and highlighted, with one
                // panel shown.
                ResetButtons();
                resetPanels();
                var converter = new System.Windows.Media.BrushConverter();
                var brush = (Brush)converter.ConvertFromString("#46B482");
                Thickness growmargin = new Thickness(2f, 2f, 2f, 0f);
                Thickness growmarginright = new Thickness(0f, 0f, 2, 0f);

                // tabmulti shows spLoadManage and tabManage shows spLoadMulti. Any other button
                // name matches no case, so all tabs stay reset and both panels stay hidden.
                switch (buttonname)
                {
                    case "tabmulti":
                        tabmulti.Background = brush;
                        tabmulti.FontSize = 30f;
                        tabmulti.Margin = growmarginright;
                        tabmulti.BorderThickness = growmargin;

                        spLoadManage.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case "tabManage":
                        tabManage.Background = brush;
                        tabManage.FontSize = 30f;
                        tabManage.Margin = growmarginright;
                        tabManage.BorderThickness = growmargin;
                        spLoadMulti.Visibility = System.Windows.Visibility.Visible;
                        break;
                }
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }
        private void resetPanels()
        {
            try
            {
                this.spLoadManage.Visibility = System.Windows.Visibility.Hidden;
                this.spLoadMulti.Visibility = System.Windows.Visibility.Hidden;
                // Clearing the bulk list means switching tabs drops any files that were listed but
                // not yet saved.
                this.xlistMulti.ItemsSource = null;
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }
        private void ResetButtons()
        {
            try
            {
                // These grey, 15-point, thin-border values are the unselected look; a selected tab
                // gets 30 points and a thicker border.
                System.Windows.Media.SolidColorBrush brush = new System.Windows.Media.SolidColorBrush(Color.FromRgb(221, 221, 221));
                Thickness newMargin = new Thickness(1f);
                Thickness growmarginright2 = new Thickness(0f, 5, 2, 0f);
                this.tabManage.Background = brush;
                this.tabManage.FontSize = 15f;
                this.tabManage.BorderThickness = newMargin;
                this.tabManage.Margin = growmarginright2;

                this.tabmulti.Background = brush;
                this.tabmulti.FontSize = 15f;
                this.tabmulti.BorderThickness = newMargin;
                this.tabmulti.Margin = growmarginright2;
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void listMulti_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {

                if (listMulti.SelectedItem == null)
                {
                    // A null selection, which can happen after the list is refreshed, empties
                    // every edit box so a rename cannot run on paths left over from the previous
                    // song.
                    txtorigenal.Text = "";
                    txtTag.Text = "";
                    txtreplace.Text = "";
                    txtfolderpath.Text = "";
                    txtpath.Text = "";
                    return;
                }
                // Key is the folder's display name and Value its full folder path.
                string name = String.Concat(((KeyValuePair<string, string>)listMulti.SelectedItem).Key);
                txtorigenal.Text = name;
                // Strips the " (duration)" suffix that save adds to folder names, so "Song
                // (03.45)" becomes "Song", and gives back the "." that the list shows as ":". A key
                // without "(" gives a negative index, and the exception is logged by the catch below.
                name = name.Remove(name.LastIndexOf("(") - 1).Replace(':', '.'); 
                txtTag.Text = name;
                // txtreplace keeps the original title for updateFile_Click to match against while
                // the user edits txtTag.
                txtreplace.Text = name;
                // Rebuilds the MP3 path with the same "<title> Music.mp3" pattern that the save
                // handlers use.
                sourcefile = ((KeyValuePair<string, string>)listMulti.SelectedItem).Value + "\\" + name + " Music.mp3";
                this.txtfolderpath.Text = ((KeyValuePair<string, string>)listMulti.SelectedItem).Value;
                txtpath.Text = sourcefile;
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void StopMusic_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // wplayer exists only after PlayMusic_Click; before that this call throws, the
                // catch logs it and the buttons stay as they were.
                this.wplayer.controls.stop();
                this.PlayMusic.Visibility = System.Windows.Visibility.Visible;
                this.StopMusic.Visibility = System.Windows.Visibility.Hidden;
                this.updateFile.IsEnabled = true;
                this.DeleteFile.IsEnabled = true;
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
           

        }

     
        /// <summary>
        /// Renames a song's MP3 and its folder from the title in txtreplace to the one in txtTag,
        /// keeping the " (duration)" suffix.
        /// </summary>
        private void updateFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                string folder = this.txtfolderpath.Text;
                string file = this.txtpath.Text;
                string orignaltag = this.txtreplace.Text;
                string orgfile = this.txtreplace.Text + " Music.mp3";
                string newrep = this.txtTag.Text;
                string replacefile = this.txtTag.Text + " Music.mp3";
                // With folder "...\LoadedMusic\Song (03.45)", original "Song" and new "Tune",
                // GetFileName gives "Song (03.45)", Substring(4) keeps " (03.45)", and newFolder
                // is "...\LoadedMusic\Tune (03.45)".
                string newFolder     = System.IO.Path.GetDirectoryName(folder) + "\\" + newrep + System.IO.Path.GetFileName(folder).Substring(orignaltag.Length);
                // Replace changes every occurrence of "Song Music.mp3" in the path; the result
                // still points inside the old folder.
                string newFile       = file.Replace(orgfile, replacefile);

                // The file is moved first, while its old folder still exists, and then moves with
                // the folder.
                System.IO.File.Move(file, newFile);
                // When the new folder name differs only in letter case or not at all, the rename
                // goes through "<newFolder>tmp" in two moves, because Windows paths ignore case
                // and a direct move to the same name cannot go through.
                if (folder.ToLower() == newFolder.ToLower())
                {
                    string tmpdir = newFolder + "tmp";
                    System.IO.Directory.Move(folder, tmpdir);
                    folder = tmpdir;
                }
                System.IO.Directory.Move(folder, newFolder);  
                this.tbStatus.Text = "\"" + this.txtreplace.Text + "\" is verander na \"" + this.txtTag.Text + "\"";
                // The refresh rebuilds the list from disk, so the renamed folder appears under its
                // new name.
                OnApplyTemplate();
            }
          
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }

        }
        
        private void loadFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // FolderBrowserDialog comes from Windows Forms, like the file dialogs here, and
                // the new-folder button is hidden so only an existing folder can be picked.
                System.Windows.Forms.FolderBrowserDialog folder = new System.Windows.Forms.FolderBrowserDialog();
                folder.ShowNewFolderButton = false;
                System.Windows.Forms.DialogResult r = folder.ShowDialog();
                if (r == System.Windows.Forms.DialogResult.OK)
                {
                    string folderpath = folder.SelectedPath;
                    Dictionary<string, string> singleLodeFiles = SytaNor.ssGetter.get_files_In_dirctory(folderpath, "mp3");
                    // An empty result only shows a message; whatever list was shown before stays
                    // in place.
                    if (singleLodeFiles.Count > 0)
                    {
                        this.xlistMulti.ItemsSource = singleLodeFiles;
                        System.Windows.MessageBox.Show("Alle musiek is gelys");
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("Geen Files is gelaai nie");
                    }
                }
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void foladFiles_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();

                dialog.Filter = "MP3 audio (*.mp3) | *.mp3";
                dialog.Multiselect = true;
                System.Windows.Forms.DialogResult dialogresult = dialog.ShowDialog();
                if (dialogresult == System.Windows.Forms.DialogResult.OK)
                {

                    // Each selected path is passed to get_files_In_dirctory, and only a non-empty
                    // result replaces the shown list.
                    singleLodeFiles = SytaNor.ssGetter.get_files_In_dirctory(dialog.FileNames.ToArray());
                    if (singleLodeFiles.Count > 0)
                    {
                        this.xlistMulti.ItemsSource = singleLodeFiles;
                        System.Windows.MessageBox.Show("All musiek is gelaai");
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("Geen Files is gelaai nie");
                    }

                }
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        /// <summary>
        /// Copies each listed song into the library with the same "&lt;title&gt;
        /// (&lt;duration&gt;)" folder format as SaveFile_Click, but with no words file.
        /// </summary>
        private void xSaveMultiMusic_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                System.IO.DirectoryInfo directopryMaster = new System.IO.DirectoryInfo(CurrentDirectory + "\\singsaamDB\\LoadedMusic\\");
                WMPLib.WindowsMediaPlayer wplayer = new WMPLib.WindowsMediaPlayer();

                // Each item is read as a KeyValuePair whose Key is the title and whose Value is
                // the source path.
                foreach (KeyValuePair<string, string> kvp in xlistMulti.Items)
                {
                    WMPLib.IWMPMedia media = wplayer.newMedia(kvp.Value);
                    string DurationString = "";
                    if (media != null)
                    {
                        DurationString = media.durationString.Replace(":", ".");
                    }

                    // An empty path stops the loop: songs already copied stay, and the success
                    // message and the refresh are both skipped.
                    if (kvp.Value == "")
                    {
                        System.Windows.MessageBox.Show("Geen naam beskikbaar nie");
                        return;
                    }
                    string songFolder = CurrentDirectory + "\\singsaamDB\\LoadedMusic\\" + kvp.Key + " (" + DurationString + ")";
                    System.IO.Directory.CreateDirectory(songFolder);
                    // An existing file with the same title and duration is overwritten.
                    System.IO.File.Copy(kvp.Value, songFolder + "\\" + kvp.Key + " Music.mp3", true);
                }
                // An empty list still reaches this message and the refresh.
                System.Windows.MessageBox.Show("Musiek bygevoeg");
                OnApplyTemplate();
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }

        }

        private void DeleteFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // -1 means nothing is selected.
                if (listMulti.SelectedIndex == -1)
                {
                    return;
                }
                var song = ((KeyValuePair<string, string>)listMulti.SelectedItem);
                MessageBoxResult result = System.Windows.MessageBox.Show("Is jy seker jy wil " + song.Key + " uitvee?", "", MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    // The delete is recursive, so it removes the whole song folder: the MP3, any
                    // words file and anything else inside.
                    Directory.Delete(song.Value, true);
                    this.tbStatus.Text = song.Key + " Is uitgevee";
                }
                // The refresh runs whether the user answered Yes or No.
                OnApplyTemplate();
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }

        }
        /// <summary>
        /// Base folder for every library path and for error logging; SetCurrentDirectory only sets
        /// this property. It must be set before OnApplyTemplate runs for the library list to load.
        /// </summary>
        public String CurrentDirectory { get; set; }
        public void SetCurrentDirectory(string CurrentDirectory)
        {
            this.CurrentDirectory = CurrentDirectory;
        }

        private void txtTag_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }

        private void txtTag_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // These characters are blocked because the folder name is built as "Title (Duration)",
            // with "." standing in for ":". The brackets belong to the duration, and ":" cannot
            // appear in a Windows folder name.
            if (e.Text == "(" || e.Text == ")" || e.Text == "." || e.Text == ":")
            {
                // Marking the event handled keeps the typed character out of the TextBox.
                e.Handled = true;
            }
        }
        
       
    }
}
