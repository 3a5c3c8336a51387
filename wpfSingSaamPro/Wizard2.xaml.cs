/*
 * Runs a seven-step wizard that builds a church service out of four music playlists and two song
 * lists, then writes it to an XML file under the app's singsaamDB\SavedLit folder. Each step is a
 * grid, and only one grid is shown at a time: switchPanel hides all of them and shows the one
 * picked by a button's caption or name. Each step has an add control that holds the chosen items,
 * and a matching preview list that is rebound from it. The host calls SetCurrentDirectory and
 * SetMelodieDB, and optionally setDiens to edit an existing service, before resetwizard and the
 * save path run. Errors in every handler are caught and passed to SytaNor.ssEventLog.logerror
 * together with CurrentDirectory.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xaml;
using System.Xml;
using System.IO;
using BasicDAL;

namespace wpf_Sing_Saam_Pro
{
    /// <summary>
    /// Interaction logic for Wizard2.xaml
    /// </summary>
    public partial class Wizard2 : UserControl
    {
        /// <summary>
        /// Melody database handed in through SetMelodieDB, which also passes it on to the two
        /// song-list controls.
        /// </summary>
        public MelodieDB _MelodieDB { get; set; }
        public Wizard2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Puts the wizard back on its first step. Outside edit mode it also empties every add
        /// control and preview list, then rebinds each preview to its now-empty source.
        /// </summary>
        public void resetwizard()
        {
            try
            {
 
                // The two song-list previews hold litergi objects, so they show and select by
                // their previewDisplay property. The other previews are iterated as plain strings
                // when saving.
                previewLitergu.DisplayMemberPath = "previewDisplay";
                previewLitergu.SelectedValuePath = "previewDisplay";
                
                previewVoorofsang.DisplayMemberPath = "previewDisplay";
                previewVoorofsang.SelectedValuePath = "previewDisplay";
                
                // switchPanel runs before the edit-mode check so that an edited service also opens
                // on the Voorspel step with its previews rebound.
                switchPanel("Voorspel");
                // In edit mode the data loaded by setDiens must survive, so nothing below is
                // cleared.
                if (editMode) { return; }

                txtExtraDate.Text = "";
                // Clears the six add controls, so the GetItemSource calls further down return
                // their emptied contents.
                Addvoorspel.clearControl();
                AddKolekte.clearControl();
                Addnaspel.clearControl();
                Addextra.clearControl();
                addVoorCreatelitergu.clearControl();
                addCreatelitergu.clearControl();
                // ItemsSource is set to null before Items.Clear, because WPF does not allow Items
                // to be changed directly while an ItemsSource is bound.
                previewVoorspel.ItemsSource = null;
                previewVoorspel.Items.Clear();

                previewKollektespel.ItemsSource = null;
                previewKollektespel.Items.Clear();


                previewNaspel.ItemsSource = null;
                previewNaspel.Items.Clear();


                previewExtra.ItemsSource = null;
                previewExtra.Items.Clear();


                previewLitergu.ItemsSource = null;
                previewLitergu.Items.Clear();


                gridSave.Visibility = Visibility.Collapsed;
                gridVoorspel.Visibility = Visibility.Visible;

                // Rebinds all six previews to their add controls, so later steps and SaveFile read
                // whatever those controls hold.
                previewLitergu.ItemsSource = addCreatelitergu.GetItemSource();
                previewExtra.ItemsSource = Addextra.GetItemSource();
                previewNaspel.ItemsSource = Addnaspel.GetItemSource();
                previewKollektespel.ItemsSource = AddKolekte.GetItemSource();
                previewVoorofsang.ItemsSource = addVoorCreatelitergu.GetItemSource();
                previewVoorspel.ItemsSource = Addvoorspel.GetItemSource();
            
            }
            catch (Exception ex) { SytaNor.ssEventLog.logerror(ex, CurrentDirectory); }
        }

        /// <summary>
        /// resetwizard runs every time the control's template is applied, so each fresh display of
        /// the wizard starts on the first step.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            resetwizard();
        }

        /// <summary>
        /// Moves from Voorspel to Vooraf sang and refreshes the Voorspel preview from its add
        /// control.
        /// </summary>
        private void AddVoorspelNext_Click(object sender, RoutedEventArgs e)
        {
            

            try
            {
                gridVoorspel.Visibility = Visibility.Collapsed;
                gridVoorsang.Visibility = Visibility.Visible;

                previewVoorspel.Items.Clear();
                previewVoorspel.ItemsSource = Addvoorspel.GetItemSource();

            }
            catch (Exception ex) { SytaNor.ssEventLog.logerror(ex, CurrentDirectory); }
        }

        private void btnbacktovoorspel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gridKolekte.Visibility = Visibility.Collapsed;
                gridVoorspel.Visibility = Visibility.Visible;
            }
            catch (Exception ex) { SytaNor.ssEventLog.logerror(ex, CurrentDirectory); }
        }

        /// <summary>
        /// Moves from Kollektespel to Naspel and refreshes the Kollektespel preview.
        /// </summary>
        private void btnAddkolekte_Click(object sender, RoutedEventArgs e)
        {
            

            try
            {
                gridKolekte.Visibility = Visibility.Collapsed;
                gridnaspel.Visibility = Visibility.Visible;

                previewKollektespel.Items.Clear();
                previewKollektespel.ItemsSource = AddKolekte.GetItemSource();
            }
            catch (Exception ex) { SytaNor.ssEventLog.logerror(ex, CurrentDirectory); }
        }

        /// <summary>
        /// Moves from Naspel to Ekstra musiek and refreshes the Naspel preview.
        /// </summary>
        private void btnAddNaspel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gridnaspel.Visibility = Visibility.Collapsed;
                gridextra.Visibility = Visibility.Visible;

                previewNaspel.Items.Clear();
                previewNaspel.ItemsSource = Addnaspel.GetItemSource();
            }
            catch (Exception ex) { SytaNor.ssEventLog.logerror(ex, CurrentDirectory); }
        }

        /// <summary>
        /// Moves from Ekstra musiek to Liturgie and refreshes the Extra preview.
        /// </summary>
        private void btnAddExtra_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gridextra.Visibility = Visibility.Collapsed;
                gridlitergu.Visibility = Visibility.Visible;
                previewExtra.Items.Clear();
                previewExtra.ItemsSource = Addextra.GetItemSource();
            }
            catch (Exception ex) { SytaNor.ssEventLog.logerror(ex, CurrentDirectory); }
        }

        /// <summary>
        /// Moves from Liturgie to the save step, stamps the creation time and proposes a service
        /// name.
        /// </summary>
        private void btnAddlitergie_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gridlitergu.Visibility = Visibility.Collapsed;
                gridSave.Visibility = Visibility.Visible;

                // DateTime.Now.ToString() uses the current culture's format, so the stored
                // creation date depends on the machine's regional settings.
                txtCreatedate.Text = DateTime.Now.ToString();

                if (!editMode)
                {
                    // A new service is named after today's long date. Each character that Windows
                    // forbids in file names (\ / : * ? " < > |) is turned into a space, because
                    // this text becomes the file name.
                    txtMainName.Text = DateTime.Now.ToLongDateString().Replace("\\", " ").Replace("/", " ").Replace(":", " ").Replace("*", " ").Replace("?", " ").Replace("\"", " ").Replace("<", " ").Replace(">", " ").Replace("|", " ");
                }
                else
                {
                    // In edit mode the existing name is kept, so saving targets the same file
                    // again.
                    txtMainName.Text = editname;
                }
                previewLitergu.Items.Clear();
                previewLitergu.ItemsSource = addCreatelitergu.GetItemSource();
            }
            catch (Exception ex) { SytaNor.ssEventLog.logerror(ex, CurrentDirectory); }
        }

        /// <summary>
        /// Saves straight away unless a different file with this name already exists. In that case
        /// the user must confirm the overwrite.
        /// </summary>
        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The prompt appears only when the target file exists and this is either a new
                // service or a rename. Example: when editing "Paasfees" and saving it unchanged as
                // "Paasfees", there is no prompt; when saving it as "Kersfees" while Kersfees.xml
                // exists, the user is asked. Answering No leaves the wizard open with nothing
                // written.
                if (File.Exists(CurrentDirectory + @"\singsaamDB\SavedLit\" + txtMainName.Text + ".xml") && (editMode == false || txtMainName.Text != editname))
                {
                    MessageBoxResult Result = MessageBox.Show("Die diens " + txtMainName.Text + " Bestaan alreeds  wil u dit vervang?" , "Diens Bestaan", MessageBoxButton.YesNo );
                    if (Result == MessageBoxResult.Yes)
                    {
                        SaveFile();
                    }
                }
                else
                {
                    SaveFile();
                }
                
            }
            catch (Exception ex) { SytaNor.ssEventLog.logerror(ex, CurrentDirectory); }

        }
        /// <summary>
        /// Writes the whole service as XML, then reports success and hides the wizard. Every value
        /// is stored in a "name" attribute, never as element text.
        /// </summary>
        public void SaveFile()
        {
            try
            {
                // The path is CurrentDirectory + \singsaamDB\SavedLit\ + name + .xml. For example,
                // "C:\App" and "Kersfees" give C:\App\singsaamDB\SavedLit\Kersfees.xml. Any
                // existing file there is replaced.
                using (XmlWriter writer = XmlWriter.Create(CurrentDirectory + @"\singsaamDB\SavedLit\" + txtMainName.Text + ".xml"))
                {
                    writer.WriteStartDocument();
                    // The root element is MainName. CreateDate, ExtraInfo and the six sections
                    // below are nested inside it, and each section has an empty name attribute.
                    writer.WriteStartElement("MainName");
                    writer.WriteAttributeString("name", txtMainName.Text);

                    writer.WriteStartElement("CreateDate");
                    writer.WriteAttributeString("name", txtCreatedate.Text);
                    writer.WriteEndElement();
                    writer.WriteStartElement("ExtraInfo");
                    writer.WriteAttributeString("name", txtExtraDate.Text);
                    writer.WriteEndElement();
                    writer.WriteStartElement("Voorspel");
                    writer.WriteAttributeString("name", "");
                    // Each playlist entry must be a string. An item of any other type raises a
                    // cast exception, which is reported by the catch below.
                    foreach (string Item in previewVoorspel.Items)
                    {
                        writer.WriteStartElement("PlayListItem");
                        writer.WriteAttributeString("name", Item);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    // Vooraf-sang songs are read from the preview's ItemsSource as litergi
                    // objects. Each one becomes a Sang element whose child elements hold its
                    // settings.
                    writer.WriteStartElement("Voorsang");
                    writer.WriteAttributeString("name", "");
                    foreach (litergi item in previewVoorofsang.ItemsSource)
                    {
                        writer.WriteStartElement("Sang");
                        // The Sang label is the Ps value followed by a colon. For example, a Ps of
                        // "Ps 23" gives "Ps 23:".
                        writer.WriteAttributeString("name", item.Ps + ":");

                        writer.WriteStartElement("Ps");
                        writer.WriteAttributeString("name", item.Ps);
                        writer.WriteEndElement();
                        writer.WriteStartElement("previewDisplay");
                        writer.WriteAttributeString("name", item.previewDisplay);
                        writer.WriteEndElement();
                        writer.WriteStartElement("Melodie");
                        writer.WriteAttributeString("name", item.Melodie);
                        writer.WriteEndElement();
                        writer.WriteStartElement("Opname");
                        writer.WriteAttributeString("name", item.Opname);
                        writer.WriteEndElement();
                        writer.WriteStartElement("displayverse");
                        writer.WriteAttributeString("name", item.displayverse);
                        writer.WriteEndElement();
                        writer.WriteStartElement("PlayHalf");
                        // The boolean or numeric playback settings are written with ToString, so
                        // they are stored as text such as "True" or "False".
                        writer.WriteAttributeString("name", item.PlayHalf.ToString());
                        writer.WriteEndElement();
                        writer.WriteStartElement("PlayIntro");
                        writer.WriteAttributeString("name", item.PlayIntro.ToString());
                        writer.WriteEndElement();
                        writer.WriteStartElement("PlaySlot");
                        writer.WriteAttributeString("name", item.PlaySlot.ToString());
                        writer.WriteEndElement();
                        writer.WriteStartElement("Diskant");
                        writer.WriteAttributeString("name", item.PlayDiskant.ToString());
                        writer.WriteEndElement();
                        // The verseList element records how many verses there are, and one vers
                        // child follows for each verse in order.
                        writer.WriteStartElement("verseList");
                        writer.WriteAttributeString("name", item.verseList.Count.ToString());
                        foreach (string vers in item.verseList)
                        {
                            writer.WriteStartElement("vers");
                            writer.WriteAttributeString("name", vers);
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                        writer.WriteStartElement("Speed");
                        writer.WriteAttributeString("name", item.speed.ToString());
                        writer.WriteEndElement();
                        writer.WriteStartElement("Volume");
                        writer.WriteAttributeString("name", item.volume.ToString());
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    // Kolekte, Naspel and Extra use the same PlayListItem layout as Voorspel.
                    writer.WriteStartElement("Kolekte");
                    writer.WriteAttributeString("name", "");
                    foreach (string Item in previewKollektespel.Items)
                    {
                        writer.WriteStartElement("PlayListItem");
                        writer.WriteAttributeString("name", Item);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement("Naspel");
                    writer.WriteAttributeString("name", "");
                    foreach (string Item in previewNaspel.Items)
                    {
                        writer.WriteStartElement("PlayListItem");
                        writer.WriteAttributeString("name", Item);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement("Extra");
                    writer.WriteAttributeString("name", "");
                    foreach (string Item in previewExtra.Items)
                    {
                        writer.WriteStartElement("PlayListItem");
                        writer.WriteAttributeString("name", Item);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    // The liturgy section uses the same Sang layout as Voorsang, this time read
                    // from previewLitergu.
                    writer.WriteStartElement("litergi");
                    writer.WriteAttributeString("name", "");
                    foreach (litergi item in previewLitergu.ItemsSource)
                    {
                        writer.WriteStartElement("Sang");
                        writer.WriteAttributeString("name", item.Ps + ":");

                        writer.WriteStartElement("Ps");
                        writer.WriteAttributeString("name", item.Ps);
                        writer.WriteEndElement();
                        writer.WriteStartElement("previewDisplay");
                        writer.WriteAttributeString("name", item.previewDisplay);
                        writer.WriteEndElement();
                        writer.WriteStartElement("Melodie");
                        writer.WriteAttributeString("name", item.Melodie);
                        writer.WriteEndElement();
                        writer.WriteStartElement("Opname");
                        writer.WriteAttributeString("name", item.Opname);
                        writer.WriteEndElement();
                        writer.WriteStartElement("displayverse");
                        writer.WriteAttributeString("name", item.displayverse);
                        writer.WriteEndElement();
                        writer.WriteStartElement("PlayHalf");
                        writer.WriteAttributeString("name", item.PlayHalf.ToString());
                        writer.WriteEndElement();
                        writer.WriteStartElement("PlayIntro");
                        writer.WriteAttributeString("name", item.PlayIntro.ToString());
                        writer.WriteEndElement();
                        writer.WriteStartElement("PlaySlot");
                        writer.WriteAttributeString("name", item.PlaySlot.ToString());
                        writer.WriteEndElement();
                        writer.WriteStartElement("Diskant");
                        writer.WriteAttributeString("name", item.PlayDiskant.ToString());
                        writer.WriteEndElement();
                        writer.WriteStartElement("verseList");
                        writer.WriteAttributeString("name", item.verseList.Count.ToString());
                        foreach (string vers in item.verseList)
                        {
                            writer.WriteStartElement("vers");
                            writer.WriteAttributeString("name", vers);
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                        writer.WriteStartElement("Speed");
                        writer.WriteAttributeString("name", item.speed.ToString());
                        writer.WriteEndElement();
                        writer.WriteStartElement("Volume");
                        writer.WriteAttributeString("name", item.volume.ToString());
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
                // Only reached when the whole document has been written without an exception.
                // After that the wizard is hidden.
                MessageBox.Show(txtMainName.Text + " Gestoor");
                this.Visibility = Visibility.Collapsed;

            }
            catch (Exception Ex)
            {
                // The exception message is matched against this exact English text to spot a
                // malformed file path. When it matches, the user is told the name is not valid;
                // any other error shows its own message. Both cases are logged.
                if (Ex.Message == "The given path's format is not supported.")
                {
                    MessageBox.Show(txtMainName.Text + " is nie n geldig naam nie ");
                }
                else
                {
                    MessageBox.Show(Ex.Message);
                }
                SytaNor.ssEventLog.logerror(Ex, CurrentDirectory);
            }
        }

        /// <summary>
        /// Keeps txtMainName usable as a file name, and enables save only when the name is not
        /// empty.
        /// </summary>
        private void txtMainName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The forbidden characters are the nine that Windows does not allow in file names.
                if (txtMainName.Text.Contains(@"\") || txtMainName.Text.Contains(@"/") || txtMainName.Text.Contains(@":") || txtMainName.Text.Contains(@"*") || txtMainName.Text.Contains(@"?") || txtMainName.Text.Contains(@"""") || txtMainName.Text.Contains(@"<") || txtMainName.Text.Contains(@">") || txtMainName.Text.Contains(@"|"))
                {

                    btnsave.IsEnabled = false;
                    MessageBox.Show("Die volgende karakters mag nie gebruik word in die naam nie.\r\n \\ / : * ? \" < > |");
                    // Setting Text here raises TextChanged again. The second pass finds no
                    // forbidden characters and decides the button state from the cleaned text. For
                    // example, "Diens 1/2" shows the warning, becomes "Diens 1 2", and leaves save
                    // enabled.
                    txtMainName.Text = txtMainName.Text.Replace("\\", " ").Replace("/", " ").Replace(":", " ").Replace("*", " ").Replace("?", " ").Replace("\"", " ").Replace("<", " ").Replace(">", " ").Replace("|", " ");

                }
                // This runs after any replacement, so it overrides the disable above whenever the
                // cleaned name is not empty.
                if (txtMainName.Text == String.Empty)
                {
                    btnsave.IsEnabled = false;
                }
                else
                {
                    btnsave.IsEnabled = true;
                }
            }
            catch (Exception ex) { SytaNor.ssEventLog.logerror(ex, CurrentDirectory); }


        }

        /// <summary>
        /// Moves from Vooraf sang to Kollektespel and rebinds the Vooraf sang preview.
        /// </summary>
        private void btnAddVoorsangNext_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gridVoorsang.Visibility = Visibility.Collapsed;
                gridKolekte.Visibility = Visibility.Visible;

                previewVoorofsang.Items.Clear();
                previewVoorofsang.ItemsSource = Addvoorspel.GetItemSource();

            }
            catch (Exception ex) { SytaNor.ssEventLog.logerror(ex, CurrentDirectory); }

        }

        /// <summary>
        /// Stores the app-type string in AppType.
        /// </summary>
        public void SetAppType(string AppType)
        {
            this.AppType = AppType;
        }
        public String AppType { get; set; }
        /// <summary>
        /// Handler for the tab-style buttons. The button's caption ("Voorspel", "Vooraf sang",
        /// "Stoor" and so on) is the key that switchPanel matches.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string Btn = (sender as Button).Content.ToString();
                switchPanel(Btn);
            }
            catch (Exception ex) { SytaNor.ssEventLog.logerror(ex, CurrentDirectory); }
        }

        /// <summary>
        /// Handler for named navigation buttons. The button's Name is the key passed to
        /// switchPanel.
        /// </summary>
        private void Button_Click_Name(object sender, RoutedEventArgs e)
        {
            try
            {

                string Btn = (sender as Button).Name.ToString();

                // Stops any song playing in either song-list control before the step changes.
                addCreatelitergu.StopPlay();
                addVoorCreatelitergu.StopPlay();



                switchPanel(Btn);
            }
            catch (Exception ex) { SytaNor.ssEventLog.logerror(ex, CurrentDirectory); }

        }

        /// <summary>
        /// Shows exactly one step grid for a caption or button name, then rebinds all six previews.
        /// An unmatched key leaves every grid hidden.
        /// </summary>
        private void switchPanel(string content)
        {

            try
            {
                // Every grid is collapsed first, so the case below only has to show its own grid.
                hideall();

                // Each case accepts a tab caption, the forward button of the step before, and in
                // most cases a back-button name.
                switch (content)
                {
                    case "Voorspel":
                    case "btnbacktovoorspel":
                        gridVoorspel.Visibility = Visibility.Visible;
                        break;
                    case "Vooraf sang":
                    case "btnAddVoorspelNext":
                    case "btnbacktovoorsang":
                        gridVoorsang.Visibility = Visibility.Visible;
                        break;
                    case "Kollektespel":
                    case "btnAddVoorsangNext":
                    case "btnbacktokollekte":
                        gridKolekte.Visibility = Visibility.Visible;
                        break;
                    case "Naspel":
                    case "btnAddkolekte":
                    case "btnbacktoNaspel":
                        gridnaspel.Visibility = Visibility.Visible;
                        break;
                    case "Ekstra musiek":
                    case "btnAddNaspel":
                    case "btnbacktoextra":
                        gridextra.Visibility = Visibility.Visible;
                        break;
                    case "Liturgie":
                    case "btnAddExtra":
                    case "btnbacktolit":
                        gridlitergu.Visibility = Visibility.Visible;
                        break;
                    case "Stoor":
                    case "btnAddlitergie":
                        // Opening the save step here also stamps the creation time, with file-name
                        // characters replaced by spaces.
                        txtCreatedate.Text = DateTime.Now.ToString().Replace("\\", " ").Replace("/", " ").Replace(":", " ").Replace("*", " ").Replace("?", " ").Replace("\"", " ").Replace("<", " ").Replace(">", " ").Replace("|", " ");

                        if (!editMode)
                        {
                            // The long date is set without cleaning. If it contains a forbidden
                            // character, txtMainName_TextChanged warns the user and replaces it.
                            txtMainName.Text = DateTime.Now.ToLongDateString();
                        }
                        else
                        {
                            txtMainName.Text = editname;
                        }
                        gridSave.Visibility = Visibility.Visible;
                        break;
                }
                // Rebinding all six previews on every switch keeps them in step with their add
                // controls, whatever step was left.
                previewLitergu.ItemsSource = null;
                previewLitergu.Items.Clear();
                previewLitergu.ItemsSource = addCreatelitergu.GetItemSource();

                previewExtra.ItemsSource = null;
                previewExtra.Items.Clear();
                previewExtra.ItemsSource = Addextra.GetItemSource();

                previewNaspel.ItemsSource = null;
                previewNaspel.Items.Clear();
                previewNaspel.ItemsSource = Addnaspel.GetItemSource();

                previewKollektespel.ItemsSource = null;
                previewKollektespel.Items.Clear();
                previewKollektespel.ItemsSource = AddKolekte.GetItemSource();

                previewVoorofsang.ItemsSource = null;
                previewVoorofsang.Items.Clear();
                previewVoorofsang.ItemsSource = addVoorCreatelitergu.GetItemSource();

                previewVoorspel.ItemsSource = null;    
                previewVoorspel.Items.Clear();
                previewVoorspel.ItemsSource = Addvoorspel.GetItemSource();
            }
            catch (Exception ex) { SytaNor.ssEventLog.logerror(ex, CurrentDirectory); }
        }

        /// <summary>
        /// Collapses all seven step grids, including the save grid.
        /// </summary>
        private void hideall()
        {
            try
            {
                gridVoorspel.Visibility = Visibility.Collapsed;
                gridVoorsang.Visibility = Visibility.Collapsed;
                gridKolekte.Visibility = Visibility.Collapsed;
                gridnaspel.Visibility = Visibility.Collapsed;
                gridextra.Visibility = Visibility.Collapsed;
                gridlitergu.Visibility = Visibility.Collapsed;
                gridSave.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex) { SytaNor.ssEventLog.logerror(ex, CurrentDirectory); }
        }

       
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {

        }

       

        /// <summary>
        /// Only the two song-list controls receive the melody database.
        /// </summary>
        internal void SetMelodieDB(MelodieDB CurrentMelosieDB)
        {
            this._MelodieDB = CurrentMelosieDB;
            addCreatelitergu.SetMelodieDB(_MelodieDB);
            addVoorCreatelitergu.SetMelodieDB(_MelodieDB);

        }

        /// <summary>
        /// Must be called before saving or logging. It stores the base folder used for the save
        /// path and the error log, and passes it to all six add controls.
        /// </summary>
        internal void SetCurrentDirectory(string CurrentDirectory)
        {
            this.CurrentDirectory = CurrentDirectory;
            Addvoorspel.SetCurrentDirectory(CurrentDirectory);
            addVoorCreatelitergu.SetCurrentDirectory(CurrentDirectory);
            AddKolekte.SetCurrentDirectory(CurrentDirectory);
            Addnaspel.SetCurrentDirectory(CurrentDirectory);
            Addextra.SetCurrentDirectory(CurrentDirectory);
            addCreatelitergu.SetCurrentDirectory(CurrentDirectory);
        }
        public String CurrentDirectory { get; set; }

        /// <summary>
        /// Loads an existing service for editing. It marks edit mode, remembers the original name,
        /// fills each add control and binds each preview directly to the service's lists.
        /// </summary>
        public void setDiens(FullDiens fd)
        {
            try
            {
                editMode = true;
                editname = fd.MainName;
                txtExtraDate.Text = fd.extraInfo;
                // Edit mode is set only on the four playlist controls; the two song-list controls
                // are just given their items.
                Addextra.editMode = true;
                Addnaspel.editMode = true;
                AddKolekte.editMode = true;
                Addvoorspel.editMode = true;
                Addextra.SetItemSource(fd.extra);
                Addnaspel.SetItemSource(fd.naspel);
                AddKolekte.SetItemSource(fd.Kolekte);
                Addvoorspel.SetItemSource(fd.voorspel);
                addVoorCreatelitergu.SetItemSource(fd.VoorSang);
                addCreatelitergu.SetItemSource(fd.currentLit);

                // The previews are bound to the service's own collections. The next switchPanel
                // rebinds them to the add controls.
                previewLitergu.ItemsSource = fd.currentLit;
                previewExtra.ItemsSource = fd.extra;
                previewNaspel.ItemsSource = fd.naspel;
                previewKollektespel.ItemsSource = fd.Kolekte;
                previewVoorofsang.ItemsSource = fd.VoorSang;
                previewVoorspel.ItemsSource = fd.voorspel;
            }

            catch (Exception ex) { SytaNor.ssEventLog.logerror(ex, CurrentDirectory); }
        }

        /// <summary>
        /// When true, resetwizard keeps the loaded data, the save step proposes editname, and
        /// saving under that same name skips the overwrite prompt.
        /// </summary>
        public bool editMode { get; set; }
        /// <summary>
        /// Name of the service loaded by setDiens. It is used to detect a rename when saving.
        /// </summary>
        public string editname { get; set; }


        /// <summary>
        /// Stops playback in both song-list controls. The host can call it without going through a
        /// button.
        /// </summary>
        public void stopPlay()
        { addVoorCreatelitergu.StopPlay();
        addCreatelitergu.StopPlay();}

    }
}
