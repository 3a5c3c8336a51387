/*
 * Lists saved service files, parses the selected XML file into a FullDiens and previews its
 * sections, warning about media files that cannot be found. Showing the control reloads the list
 * and selects the first entry, and that selection change triggers the parse, so fulldiens is
 * rebuilt from the highlighted file before Use or Edit raise CurrentDiens for the host to read.
 * Delete, import and export act on the file paths held as dictionary values behind the list's
 * display names. SetCurrentDirectory must be called before the control is shown, because every
 * lookup and copy is rooted there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Windows.Controls;
using System.Windows;


namespace wpf_Sing_Saam_Pro
{
    /// <summary>
    /// Interaction logic for ssSavedLit.xaml
    /// </summary>
    public partial class ssSavedLit : UserControl
    {
        /// <summary>
        /// Root folder for all file checks, the saved-list lookup and the import destination; it
        /// stays null until SetCurrentDirectory is called.
        /// </summary>
        string CurrentDirectory;
        /// <summary>
        /// Raised by Use and Edit; handlers read fulldiens and IsEdit from this control to decide
        /// what to do with the loaded service.
        /// </summary>
        public event EventHandler CurrentDiens;
        /// <summary>
        /// Invokes CurrentDiens with this control as sender only when at least one handler is
        /// attached, so raising it with none attached does nothing.
        /// </summary>
        protected virtual void onCurrentDiens(EventArgs e)
        {
            if (this.CurrentDiens != null)
                this.CurrentDiens(this, e);
        }
        public string appType { get; set; }
        public string NotFound { get; set; }
        /// <summary>
        /// These flags record which playlist section of the XML is being read; each section element
        /// sets exactly one of them and clears the rest, and PlayListItem elements are routed by
        /// whichever one is set.
        /// </summary>
        public bool loadingVoorspel { get; set; }
        public bool loadingKolekte { get; set; }
        public bool loadingNaspel { get; set; }
        public bool loadingExtra { get; set; }
        public bool loadingVoorsang { get; set; }
        /// <summary>
        /// Replaced with a new object on every non-empty selection change, so it holds only the
        /// most recently parsed file.
        /// </summary>
        public FullDiens fulldiens { get; set; }
        /// <summary>
        /// True when the event came from Edit and false when it came from Use; it is set just
        /// before CurrentDiens is raised.
        /// </summary>
        public bool IsEdit { get; set; }
        public ssSavedLit()
        {
            InitializeComponent();
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ssSavedLit_IsVisibleChanged);
            // Each selection change reparses the chosen file into fulldiens.
            lbsavedLit.SelectionChanged += new SelectionChangedEventHandler(lbsavedLit_SelectionChanged);
            
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
        /// <summary>
        /// Parses the saved service file behind the selected entry in one forward pass of
        /// XmlReader, then hands the result to populatePreview. Any exception, such as a missing
        /// file or an invalid boolean, is logged and leaves fulldiens partly filled without
        /// refreshing the preview.
        /// </summary>
        void lbsavedLit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A cleared selection, as set by the visibility handler before reloading, must not
                // attempt a parse.
                if (lbsavedLit.SelectedIndex == -1)
                {
                    return;
                }
                // Items come from a Dictionary bound as ItemsSource, so each one is a KeyValuePair
                // of display name and full file path.
                KeyValuePair<string, string> dieskeycombination = (KeyValuePair<string, string>)lbsavedLit.SelectedItem;
                string FileToRead = dieskeycombination.Value;

                fulldiens = new FullDiens();
                // Tracks whether Sang elements currently belong to the main service ("Diens") or
                // the Voorsang list; it stays empty until one of those container elements is seen.
                string diensOflitergi = "";
                // Each song's settings collect on this object until its Volume element is read; a
                // Sang start element replaces it with a fresh one.
                litergi tmplit = new litergi();
                using (XmlReader reader = XmlReader.Create(FileToRead))
                {
                    // Only start elements are examined, and values come from each element's first
                    // attribute, so end tags and text nodes are ignored.
                    while (reader.Read())
                        if (reader.IsStartElement())
                            switch (reader.Name)
                            {
                                // Header values are taken from the first attribute, whatever that
                                // attribute is named.
                                case "MainName": //read attribute
                                    reader.MoveToFirstAttribute();
                                    fulldiens.MainName = reader.Value;
                                    break;
                                case "CreateDate": //read attribute
                                    reader.MoveToFirstAttribute();
                                    fulldiens.createDate = reader.Value;
                                    break;
                                case "ExtraInfo": //read attribute
                                    reader.MoveToFirstAttribute();
                                    fulldiens.extraInfo = reader.Value;
                                    break;
                                // A section element switches routing for every following
                                // PlayListItem until another section element appears.
                                case "Voorspel":
                                    loadingVoorspel = true;
                                    loadingKolekte = false;
                                    loadingExtra = false;
                                    loadingNaspel = false;
                                    loadingVoorsang = false;
                                    break;
                                case "Kolekte":
                                    loadingVoorsang = false;
                                    loadingVoorspel = false;
                                    loadingKolekte = true;
                                    loadingExtra = false;
                                    loadingNaspel = false;
                                    break;
                                case "Naspel":
                                    loadingVoorsang = false;
                                    loadingVoorspel = false;
                                    loadingKolekte = false;
                                    loadingExtra = false;
                                    loadingNaspel = true;
                                    break;
                                case "Extra":
                                    loadingVoorsang = false;
                                    loadingVoorspel = false;
                                    loadingKolekte = false;
                                    loadingExtra = true;
                                    loadingNaspel = false;
                                    break;
                                // The item goes to whichever section flag is set; if none is set,
                                // as before any section element, the item is dropped.
                                case "PlayListItem":
                                    reader.MoveToFirstAttribute();
                                    if (loadingVoorspel)
                                    {
                                        fulldiens.voorspel.Add(reader.Value); 
                                    }
                                    else if (loadingKolekte)
                                    {
                                        fulldiens.Kolekte.Add(reader.Value);

                                    }
                                    else if (loadingExtra)
                                    {
                                        fulldiens.extra.Add(reader.Value);

                                    }
                                    else if (loadingNaspel)
                                    {
                                        fulldiens.naspel.Add(reader.Value);
                                    }
                                    break;
                                // Marks the main service block, so songs that follow are added to
                                // currentLit.
                                case "litergi":
                                    diensOflitergi = "Diens";
                                    break;
                                case "Voorsang":
                                    diensOflitergi = "Voorsang";
                                    break;
                                case "Sang":
                                    // A fresh object per Sang keeps one song's settings from
                                    // leaking into the next.
                                    tmplit = new litergi();
                                    break;
                                case "Ps":
                                    reader.MoveToFirstAttribute();
                                    tmplit.Ps = reader.Value;
                                    break;
                                case "Melodie":
                                    reader.MoveToFirstAttribute();
                                    tmplit.Melodie = reader.Value;
                                    break;
                                case "Opname":
                                    reader.MoveToFirstAttribute();
                                    tmplit.Opname = reader.Value;
                                    break;
                                // bool.Parse accepts only "True" or "False", in any case; any
                                // other value throws, and the outer catch aborts the rest of the
                                // file.
                                case "PlayHalf":
                                    reader.MoveToFirstAttribute();
                                    tmplit.PlayHalf = bool.Parse(reader.Value);
                                    break;
                                case "PlayIntro":
                                    reader.MoveToFirstAttribute();
                                    tmplit.PlayIntro = bool.Parse(reader.Value);
                                    break;
                                case "PlaySlot":
                                    reader.MoveToFirstAttribute();
                                    tmplit.PlaySlot = bool.Parse(reader.Value);
                                    break;
                                case "previewDisplay":
                                    reader.MoveToFirstAttribute();
                                    tmplit.previewDisplay = reader.Value;
                                    break;
                                case "displayverse":
                                    reader.MoveToFirstAttribute();
                                    tmplit.displayverse = reader.Value;
                                    break;
                                case "Diskant":
                                    reader.MoveToFirstAttribute();
                                    tmplit.PlayDiskant = bool.Parse(reader.Value);
                                    break;
                                case "verseList":
                                    reader.MoveToFirstAttribute();
                                    // Replaces any earlier list, so the vers elements that follow
                                    // build this song's verses from empty.
                                    tmplit.verseList = new List<string>();
                                    break;
                                case "vers":
                                    reader.MoveToFirstAttribute();
                                    tmplit.verseList.Add(reader.Value);
                                    break;
                                // An unparseable speed leaves the song's existing speed untouched,
                                // because the parsed value is applied only when TryParse succeeds.
                                case "Speed":
                                    reader.MoveToFirstAttribute();
                                    double speed = 1;
                                    if (double.TryParse(reader.Value, out speed))
                                    {
                                        tmplit.speed = speed;
                                    }
                                    break;
                                // Volume acts as the end marker of a song: the song is appended to
                                // currentLit or VoorSang only here, so a Sang without a parseable
                                // Volume is never added, and Volume must follow all the song's
                                // other elements in the file.
                                case "Volume":
                                    reader.MoveToFirstAttribute();
                                    double volume = 0.5;
                                    if (double.TryParse(reader.Value, out volume))
                                    {
                                        tmplit.volume = volume;
                                        if (diensOflitergi == "Diens")
                                        {
                                            fulldiens.currentLit.Add(tmplit);
                                        }
                                        if (diensOflitergi == "Voorsang")
                                        {
                                            fulldiens.VoorSang.Add(tmplit);
                                        }

                                    }
                                    break;
                            }

                }
                // Reached only when the whole file was read without an exception.
                populatePreview(fulldiens);
               
                
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex);
            }
        }
        /// <summary>
        /// Checks every playlist item and song of the given service against the media under
        /// CurrentDirectory, binds each section to its preview list and shows one message listing
        /// everything that is missing. Missing entries are reported but stay in the bound lists.
        /// </summary>
        public void populatePreview(FullDiens fulld)
        {
            try
            {
                // Reset on each call so that misses from a previously previewed file do not carry
                // over.
                NotFound = "";
                foreach (string item in fulld.voorspel)
                {
                    // Playlist entries are plain file names checked with the extra-media lookup;
                    // each miss adds one line labelled with its section.
                    bool foundFile = SytaNor.ssGetter.CheckFileExist_ExtraLoaded(item, CurrentDirectory);
                    if (!foundFile)
                    {
                        NotFound = NotFound + "Voorspel:" + item + " Is nie beskikbaar nie \r\n";
                    }
                }
                foreach (string item in fulld.extra)
                {
                    bool foundFile = SytaNor.ssGetter.CheckFileExist_ExtraLoaded(item, CurrentDirectory);
                    if (!foundFile)
                    {
                        NotFound = NotFound + "Ekstra:" + item + " Is nie beskikbaar nie \r\n";
                    }
                }
                foreach (string item in fulld.Kolekte)
                {
                    bool foundFile = SytaNor.ssGetter.CheckFileExist_ExtraLoaded(item, CurrentDirectory);
                    if (!foundFile)
                    {
                        NotFound = NotFound + "Kollekte:" + item + " Is nie beskikbaar nie \r\n";
                    }
                }
                foreach (string item in fulld.naspel)
                {
                    bool foundFile = SytaNor.ssGetter.CheckFileExist_ExtraLoaded(item, CurrentDirectory);
                    if (!foundFile)
                    {
                        NotFound = NotFound + "Napel:" + item + " Is nie beskikbaar nie \r\n";
                    }
                }
                // Plain string lists need no display path, so each name is shown as it is.
                previewVoorspel.ItemsSource = fulld.voorspel;
                previewExtra.ItemsSource = fulld.extra;
                previewKollektespel.ItemsSource = fulld.Kolekte;
                previewNaspel.ItemsSource = fulld.naspel;
                foreach (litergi item in fulld.VoorSang)
                {
                    string Melodie = item.Melodie;
                    string Opname = item.Opname;
                    // A song counts as available if its recording folder holds either variant of
                    // the tune file: for Melodie "12" it tries "12s.mp3" first and falls back to
                    // "12z.mp3", and reports the song only when both are missing.
                    bool doessexist = SytaNor.ssGetter.CheckFileExist(Opname, Melodie + "s.mp3", CurrentDirectory);
                    if (!doessexist)
                    {
                        doessexist = SytaNor.ssGetter.CheckFileExist(Opname, Melodie + "z.mp3", CurrentDirectory);
                        if (!doessexist)
                        {
                            NotFound = NotFound + "VoorSang:" + item.previewDisplay + " Is nie beskikbaar nie \r\n";
                        }
                    }
                }
                foreach (litergi item in fulld.currentLit)
                {
                    string Melodie = item.Melodie;
                    string Opname = item.Opname;
                    bool doessexist = SytaNor.ssGetter.CheckFileExist(Opname, Melodie + "s.mp3", CurrentDirectory);
                    if (!doessexist)
                    {
                        doessexist = SytaNor.ssGetter.CheckFileExist(Opname, Melodie + "z.mp3", CurrentDirectory);
                        if (!doessexist)
                        {
                            NotFound = NotFound + "Litergie:" + item.previewDisplay + " Is nie beskikbaar nie \r\n";
                        }
                    }
                }
                previewVoorofsang.ItemsSource = fulld.VoorSang;
                // Songs are litergi objects, so the list shows their previewDisplay property.
                previewVoorofsang.DisplayMemberPath = "previewDisplay";
                previewLitergu.ItemsSource = fulld.currentLit;
                previewLitergu.DisplayMemberPath = "previewDisplay";
                // Only one dialog is shown, however many items are missing.
                if (NotFound !="")
                {
                    MessageBox.Show("Die volgende is nie besikibaar nie en sal nie gelaai word nie.\r\n" + NotFound, "Singsaam Pro");
                }

                

            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex);
            }
        }
        /// <summary>
        /// Clearing the selection first makes loaddata's later SelectedIndex = 0 a real change, so
        /// SelectionChanged fires and the first file is parsed even if it was already selected.
        /// </summary>
        void ssSavedLit_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to visible reloads; hiding the control does nothing.
            if ((bool)e.NewValue == true)
            {
                lbsavedLit.SelectedIndex = -1;
                loaddata();
            }
        }
        /// <summary>
        /// Clears every preview list, reloads the saved-file dictionary from CurrentDirectory,
        /// enables the action buttons and selects the first entry, which in turn starts the parse
        /// through SelectionChanged.
        /// </summary>
        public void loaddata()
        {
            try
            {
                previewLitergu.ItemsSource = null;
                previewVoorofsang.ItemsSource = null;
                previewVoorspel.ItemsSource = null;
                previewExtra.ItemsSource = null;
                previewKollektespel.ItemsSource = null;
                previewNaspel.ItemsSource = null;
                Dictionary<string, string> lst = SytaNor.ssGetter.getSavedLit(CurrentDirectory);

                // The list shows each file's name while the selected value is its path.
                lbsavedLit.DisplayMemberPath = "Key";
                lbsavedLit.SelectedValuePath = "Value";
                lbsavedLit.ItemsSource = lst;
                if (lbsavedLit.Items.Count > -1)
                {

                    Delete.IsEnabled = true;
                    export.IsEnabled = true;
                    Use.IsEnabled = true;
                    Edit.IsEnabled = true;
                    lbsavedLit.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex);
            }

        }

        /// <summary>
        /// Requires a selection and relies on fulldiens having been filled by the selection-change
        /// parse before the host is signalled.
        /// </summary>
        private void Use_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                if (lbsavedLit.SelectedIndex == -1)
                {
                    return;
                }
                IsEdit = false;
                onCurrentDiens(EventArgs.Empty);
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex);
            }
        }
       
        public void SetAppType(string AppType)
        {
            this.appType = AppType;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Deletes the selected file through ssGetter, rebinds the list from disk, then calls
        /// loaddata, which rebinds again, clears the previews and reselects the first entry.
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lbsavedLit.SelectedIndex == -1)
                {
                    return;
                }
                // An empty list leaves nothing to delete.
                if (lbsavedLit.Items.Count == 0)
                {
                    return;
                }
                KeyValuePair<string, string> dieskeycombination = (KeyValuePair<string, string>)lbsavedLit.SelectedItem;
                SytaNor.ssGetter.DeleteLit(dieskeycombination.Value);
                Dictionary<string, string> lst = SytaNor.ssGetter.getSavedLit(CurrentDirectory);
                lbsavedLit.DisplayMemberPath = "Key";
                lbsavedLit.SelectedValuePath = "Value";
                lbsavedLit.ItemsSource = lst;
                if (lbsavedLit.Items.Count > 0)
                {
                    lbsavedLit.SelectedIndex = 0;
                }
                loaddata();
            }
            catch (Exception ex)
            {
                // This handler logs with CurrentDirectory, unlike the selection, Use and Edit
                // handlers.
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
            

        }

        /// <summary>
        /// Tries to mail the selected file as an attachment through MAPI; if the send result is
        /// greater than 1, the user is offered the chance to save a copy instead.
        /// </summary>
        private void export_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lbsavedLit.SelectedIndex == -1)
                {
                    return;
                }
                KeyValuePair<string, string> dieskeycombination = (KeyValuePair<string, string>)lbsavedLit.SelectedItem;
                string path = dieskeycombination.Value;
                MAPI mapi = new MAPI();
                mapi.AddAttachment(path);
                // Empty strings are passed for both arguments of the popup.
                int result=mapi.SendMailPopup("", "");
                if (result>1)
                {

                    MessageBoxResult messageBoxResult = MessageBox.Show("Daar is n probleem met die genurasie van die epos \r\n Wil U die Litergi stoor op U rekenaar", "Stoor Litergu", System.Windows.MessageBoxButton.YesNo);
                    if (messageBoxResult == System.Windows.MessageBoxResult.Yes)
                    {
                        Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
                        // The suggested file name is the list's display name, with .xml as the
                        // default extension.
                        dialog.FileName = dieskeycombination.Key;
                        dialog.DefaultExt = ".xml";
                        dialog.Filter = "Xml documents (.xml)|*.xml";

                        // Show save file dialog box
                        bool? saveResult = dialog.ShowDialog();

                        // Process save file dialog box results
                        if (saveResult == true)
                        {
                            // Save document
                            string filename = dialog.FileName;
                            // Overwrites any existing file at the chosen destination.
                            File.Copy(path, filename, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
            
        }
        /// <summary>
        /// Must be called before the control becomes visible, because loaddata and every file check
        /// build their paths from this value.
        /// </summary>
        public void SetCurrentDirectory(string CurrentDirectory)
        {
            this.CurrentDirectory = CurrentDirectory;
        }
        /// <summary>
        /// Copies a chosen XML file into the SavedLit folder under CurrentDirectory and reloads the
        /// list; only the copy and the reload are inside the try block.
        /// </summary>
        private void import_Click(object sender, RoutedEventArgs e)
        {
           
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.DefaultExt = ".xml";
            dialog.Filter = "Xml documents (.xml)|*.xml";
            // Show open file dialog box
            bool? result = dialog.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {
                // Open document
                string filename = dialog.FileName;
                // LastIndexOf keeps the leading backslash: "C:\Docs\diens.xml" gives "\diens.xml",
                // so the line below builds CurrentDirectory + "\singsaamDB\SavedLit\diens.xml".
                string name = filename.Substring(filename.LastIndexOf("\\"));
                string dest = CurrentDirectory + "\\singsaamDB\\SavedLit" + name;
                try
                {
                    // Without an overwrite flag, importing a file whose name already exists there
                    // throws; the error is logged and the list is not reloaded.
                    File.Copy(filename, dest);
                    loaddata();
                }
                catch (Exception ex)
                {
                    SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
                }
           }
        }

        /// <summary>
        /// Works like Use but sets IsEdit, so the host can tell that the loaded service is to be
        /// edited.
        /// </summary>
        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lbsavedLit.SelectedIndex == -1)
                {
                    return;
                }
                IsEdit = true;
                onCurrentDiens(EventArgs.Empty);
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

       
    }
}
