/*
 * Hosts the application's views (start screen, saved services, the create wizard, the main view,
 * quick sing, help, resources and a player) and shows one at a time by hiding the others. At
 * construction it reads Settings.txt and splits off its last nine characters as a demo counter. It
 * decrypts the rest and checks the serial found between '%' signs against the install drive. From
 * the same text it takes the user name between '$' signs and the version text between brackets,
 * which sets ssGlobal.myVersion. OnApplyTemplate disables the control and starts a background
 * worker that waits for that version, builds a MelodieDB and hands it to the child views.
 * switch_Click steps the demo counter on and writes it back to the end of Settings.txt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BasicDAL;
using SytaNor;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using System.ComponentModel;
using System.Threading;
using System.Windows.Threading;
namespace wpf_Sing_Saam_Pro
{
    /// <summary>
    /// Interaction logic for wpfSingSaamProUI.xaml
    /// </summary>
    public partial class wpfSingSaamProUI : UserControl
    {
        /// <summary>
        /// Built on the worker thread in worker_DoWork and passed to the child views in
        /// worker_RunWorkerCompleted; it stays null until the worker finishes.
        /// </summary>
        public MelodieDB CurrentMelosieDB { get; set; }
        /// <summary>
        /// populateInfo reads Settings.txt from this folder and updateSettings writes it here;
        /// OnApplyTemplate sets it again from the process working directory.
        /// </summary>
        public string CurrentDirectory { get; set; }
        public string AppType { get; set; }
        public string NextLoad { get; set; }
        /// <summary>
        /// Started from OnApplyTemplate. DoWork runs off the UI thread, while RunWorkerCompleted
        /// runs back on the UI thread, where it may touch controls.
        /// </summary>
        readonly BackgroundWorker worker = new BackgroundWorker();
        public wpfSingSaamProUI()
        {
            InitializeComponent();
            // The control starts in the V2 layout; switch_To_Plus and switch_To_Plus_Demo swap
            // these two group boxes.
            this.V2GB.Visibility = Visibility.Visible;
            this.PlusGB.Visibility = Visibility.Collapsed;
            if (this.CurrentDirectory == null)
                this.CurrentDirectory = Directory.GetCurrentDirectory();
            ssSavedLit1.CurrentDiens += ssSavedLit_CurrentDiens;
            this.SizeChanged += MainWindow_SizeChanged;
            dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
            dispatcherTimer.Tick += dispatcherTimer_Tick;
            // Each tick stops the timer, runs ResetImages and restarts it, so ticks come one
            // second after the previous one finished.
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            // populateInfo is what sets ssGlobal.myVersion, the value worker_DoWork polls for
            // before it builds the database.
            this.populateInfo();
        }

        /// <summary>
        /// Reads and checks Settings.txt. A failed serial check or any exception leaves the control
        /// disabled with the "not original" message, and sets isfake so the worker's completion
        /// handler will not enable it again.
        /// </summary>
        private void populateInfo()
        {
            try
            {
                string location = this.CurrentDirectory;
                bool x = SytaNor.ssGetter.CheckFileExist("Settings.txt", this.CurrentDirectory);
                // Without a settings file no version is set and no message is shown.
                if (x == false)
                    return;
                String text = File.ReadAllText(location + "\\Settings.txt");
                // The counter is stored as plain text after the encrypted block and is cut off
                // before decrypting. Replace drops every occurrence of those nine characters, not
                // only the tail.
                this.democount = text.Substring(text.Length - 9);
                text = text.Replace(this.democount, "");
                // Decrypt returns an error text instead of throwing, so on bad input the marker
                // searches below run on that text.
                text = Decrypt(text, "SETTINGS_DECRYPTION_KEY");

                // The serial lies between the first and last '%'. For example, "ab%123%cd" gives
                // start0 3 and end0 6, a length of 3, and so "123". With no '%' at all, start0 is
                // 0 and end0 is -1, so Substring throws and the catch handles it.
                int start0 = text.IndexOf("%") + 1;
                int end0 = text.LastIndexOf("%");

                end0 -= start0;
                string serial = text.Substring(start0, end0);
                // The first two characters of the install path, for example "D:" from "D:\\Apps".
                string drive = location.Substring(0, 2).ToUpper();//"D:\\"
                bool IsValid = UsbSettings.CheckAccessSerialNumbers(drive, serial);
                if (IsValid == false)
                {
                    this.Startup.lbGebruiker.Text = "";
                    this.Startup.txtVersion.Text = "Ons het bepaal dat die program nie oorspronklik is nie.\nAs u die program gekoop het, is ons baie jammer vir die ongerief. Kontak ons asseblief by SSPlus.";
                    this.IsEnabled = false;
                    isfake = true;
                    return;
                }
                int start2 = text.IndexOf("$") + 1;
                int end2 = text.LastIndexOf("$");

                end2 -= start2;
                // The same first-to-last marker pattern as the serial, here with '$'; the result
                // becomes the user name on the start screen.
                string username = text.Substring(start2, end2);
                this.Startup.txtGebruiker.Text = username;

                int start = text.IndexOf("[") + 1;
                int end = text.LastIndexOf("]");

                end -= start;
                // The version text between the first '[' and the last ']'.
                string change = text.Substring(start, end);




                // Any '2' in the bracketed text selects V2; any other text, including text with
                // "Plus", selects Plus.
                if (change.Contains("2"))
                {
                    ssGlobal.myVersion = Versions.V2;
                }
                else
                {
                    ssGlobal.myVersion = Versions.Plus;

                }
                SetVersion(change);
            }
            catch (Exception)
            {
                // Any exception while reading or parsing is handled the same way as a failed
                // serial check.
                this.Startup.txtVersion.Text = "Ons het bepaal dat die program nie oorspronklik is nie.\nAs u die program gekoop het, is ons baie jammer vir die ongerief. Kontak ons asseblief by SSPlus.";
                this.Startup.lbGebruiker.Text = "";
                this.IsEnabled = false;
                isfake = true;
                return;
            }
        }

        /// <summary>
        /// Shows the raw version text. Only text containing "Plus" also switches the layout and
        /// enables the Plus features.
        /// </summary>
        private void SetVersion(string version)
        {
            this.Startup.txtVersion.Text = version;
            if (version.Contains("Plus"))
            {
                this.switch_To_Plus();
            }
        }

        /// <summary>
        /// Hashes the ASCII key with MD5, giving 16 bytes that serve as a two-key Triple DES key.
        /// ECB mode needs no IV. The input is Base64 and the plaintext is decoded as ASCII.
        /// </summary>
        public static string Decrypt(string strEncrypted, string strKey)
        {
            try
            {
                //Set up the encryption objects 
                System.Security.Cryptography.TripleDESCryptoServiceProvider objDESCrypto = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
                System.Security.Cryptography.MD5CryptoServiceProvider objHashMD5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] byteHash, byteBuff;
                string strTempKey = strKey;

                byteHash = objHashMD5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(strTempKey));
                objHashMD5 = null;
                objDESCrypto.Key = byteHash;
                objDESCrypto.Mode = System.Security.Cryptography.CipherMode.ECB; //CBC, CFB 

                byteBuff = Convert.FromBase64String(strEncrypted);
                string strDecrypted = System.Text.Encoding.ASCII.GetString(objDESCrypto.CreateDecryptor().TransformFinalBlock(byteBuff, 0, byteBuff.Length));
                objDESCrypto = null;

                return strDecrypted;
            }
            catch (Exception ex)
            {
                // Failures come back as text starting with "Wrong Input. ", and callers can tell
                // them from plaintext only by that prefix.
                return "Wrong Input. " + ex.Message;
            }
        }

        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A copy marked fake stays disabled; only the loading panel is hidden for it.
            if (isfake == false)
            {
                this.IsEnabled = true;
                // A version whose name contains "Demo" hides the updates button.
                if (ssGlobal.myVersion.ToString().Contains("Demo"))
                    this.Startup.btnUpdates.Visibility = Visibility.Hidden;

                this.AddWisard.SetMelodieDB(CurrentMelosieDB);
                this.MainView.SetMelodieDB(CurrentMelosieDB);
                // sskitsSing gets the directory here, unlike the views that get it in
                // OnApplyTemplate.
                this.sskitsSing.SetCurrentDirectory(CurrentDirectory);
                this.sskitsSing.SetMelodieDB(CurrentMelosieDB);
                try
                {
                    // A missing key (rk null), a value with no comma or a parse failure throws,
                    // and the empty catch swallows it, so no prompt is shown.
                    RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\MediaPlayer\\PlayerUpgrade", false);
                    string ver = (string)rk.GetValue("PlayerVersion");
                    rk.Close();
                    // A value such as "12,0,..." keeps "12", which parses to 12 and shows no
                    // prompt.
                    ver = ver.Substring(0, ver.IndexOf(","));
                    double ver2 = double.Parse(ver);
                    if (ver2 < 12)
                    {
                        MessageBoxResult result = MessageBox.Show("Windows Media Player " + ver2 + " is geinstaleer Windows Media Player 12 is nodig" + Environment.NewLine + "Wil U dit aflaai?", "", MessageBoxButton.YesNo);
                        if (result == MessageBoxResult.Yes)
                        {
                            System.Diagnostics.Process.Start("http://windows.microsoft.com/en-ZA/windows/download-windows-media-player");
                        }
                    }
                }
                catch { }
            }
            // Hidden in both branches, so the loading panel always goes away when the worker ends.
            this.Updatepanel.Visibility = System.Windows.Visibility.Hidden;
        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Polls every half second on the worker thread until populateInfo has set the version,
            // so the UI thread is not blocked.
            while (!ssGlobal.myVersion.HasValue)
            {
                Thread.Sleep(500);
            }
            // Written on the worker thread; the completion handler reads it only after DoWork has
            // returned.
            CurrentMelosieDB = new MelodieDB(ssGlobal.myVersion.Value);
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            dispatcherTimer.Stop();
            ResetImages();
            dispatcherTimer.Start();
        }

        private void ResetImages()
        {
        }

        private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Raised by the saved-services list. In edit mode the chosen service goes to the wizard;
        /// otherwise it goes to the main view for display.
        /// </summary>
        private void ssSavedLit_CurrentDiens(object sender, EventArgs e)
        {
            try
            {
                FullDiens diens = ssSavedLit1.fulldiens;

                if (ssSavedLit1.IsEdit)
                {
                    this.AddWisard.setDiens(diens);
                    this.switchView(SelectionTypes.SkepLit);
                }
                else
                {
                    this.MainView.setDiens(diens);
                    this.switchView(SelectionTypes.MainView);
                }
            }
            catch (Exception ex) { ssEventLog.logerror(ex, CurrentDirectory); }
        }

        private void Startup_MyEvent(object sender, EventArgs e)
        {
        }

        private void Startup_SelectionMakeEvent(object sender, EventArgs e)
        {
            try
            {
                // Only the start screen's event carries a Selection, so any other sender is
                // ignored.
                if ((sender is ssStartUp )== false)
                    return;

                this.switchView((sender as ssStartUp).Selection);
            }
            catch (Exception ex) { ssEventLog.logerror(ex, CurrentDirectory); }
        }

        /// <summary>
        /// Hides five views before showing the chosen one; resetview hides all eight. Any exception
        /// is logged and the start screen is shown.
        /// </summary>
        public void switchView(SelectionTypes gotoview)
        {
            try
            {
                this.ssSavedLit1.Visibility = Visibility.Hidden;
                this.Startup.Visibility = Visibility.Hidden;
                this.AddWisard.Visibility = Visibility.Hidden;
                this.MainView.Visibility = Visibility.Hidden;
                this.playyyyyy.Visibility = Visibility.Hidden;
                switch (gotoview)
                {
                    case SelectionTypes.SkepLit:
                        // Creating a service goes through RunLoadingUI, which resets the wizard
                        // before showing it.
                        this.RunLoadingUI();
                        break;
                    case SelectionTypes.savedLit:
                        this.ssSavedLit1.Visibility = Visibility.Visible;
                        break;
                    case SelectionTypes.HulpBronne:
                        this.ssHulpbronne1.Visibility = Visibility.Visible;
                        break;
                    case SelectionTypes.Updates:
                        // Without a server reply the user is told so and sent back to the start
                        // screen.
                        bool online = UpdateCheck.UpdateCheck.PingServer();
                        if (online == false)
                        {
                            MessageBox.Show("Server nie beskikbaar nie");
                            this.Startup.Visibility = Visibility.Visible;
                            break;
                        }
                        // A return value above zero means updates are waiting.
                        long val = UpdateCheck.UpdateCheck.CheckForUpdates(this.CurrentDirectory);
                        if (val > 0)
                        {
                            string sizeMessageName = "";
                            if (val > 1000000000)
                                sizeMessageName = (val / 1000000000).ToString() + " MB";
                            else
                            if (val > 1000000)
                                sizeMessageName = (val / 1000000).ToString() + " MB";
                            else
                                sizeMessageName = (val / 1000).ToString() + " KB";
                            MessageBoxResult result = MessageBox.Show("Daar is Opdaterings beskikbaar \r\n Wil jy opgradeer?", "Updates", MessageBoxButton.YesNo);
                            if (result == MessageBoxResult.Yes)
                            {
                                // Accepting refreshes the updater, starts ssUpdaterBasic.exe from
                                // the install folder and ends this process at once with exit code
                                // 0.
                                UpdateCheck.UpdateCheck.updateUpdater(this.CurrentDirectory);
                                string exeFile = this.CurrentDirectory + "\\ssUpdaterBasic.exe";
                                System.Diagnostics.Process.Start(exeFile);


                                Environment.Exit(0);
                            }
                        }
                        else
                            MessageBox.Show("Daar is geen Opdaterings beskikbaar nie");
                        // After either answer to the update question, the start screen comes back.
                        this.Startup.Visibility = Visibility.Visible;
                        break;
                    case SelectionTypes.Hulp:
                        this.ssHulp.Visibility = Visibility.Visible;
                        break;
                    case SelectionTypes.kitsSing:
                        this.sskitsSing.Visibility = Visibility.Visible;
                        break;
                    case SelectionTypes.MainView:
                        this.MainView.Visibility = Visibility.Visible;
                        break;
                    default: break;
                }
                
            }
            catch (Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
                // A view that failed to open (the update server gave no answer, say) leaves the
                // start screen, not an empty window.
                this.Startup.Visibility = Visibility.Visible;
            }
        }
        DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Outside an edit, the wizard is put in create mode before resetting; during an edit its
        /// editMode is left unchanged.
        /// </summary>
        private void RunLoadingUI()
        {
            if (!ssSavedLit1.IsEdit)
                this.AddWisard.editMode = false;
            this.AddWisard.resetwizard();
            this.AddWisard.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Home button: clears the edit flag, stops playback in both wizard editors, resets the
        /// main view and then shows the start screen.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.ssSavedLit1.IsEdit = false;
                this.AddWisard.addCreatelitergu.StopPlay();
                this.AddWisard.addVoorCreatelitergu.StopPlay();
                this.MainView.reset();
                this.resetview();
            }
            catch (Exception ex) { ssEventLog.logerror(ex, CurrentDirectory); }
        }

        /// <summary>
        /// Hides every view and shows only the start screen.
        /// </summary>
        public void resetview()
        {
            try
            {
                this.ssSavedLit1.Visibility = Visibility.Hidden;
                this.Startup.Visibility = Visibility.Visible;
                this.AddWisard.Visibility = Visibility.Hidden;
                this.MainView.Visibility = Visibility.Hidden;
                this.playyyyyy.Visibility = Visibility.Hidden;
                this.ssHulpbronne1.Visibility = Visibility.Hidden;
                this.ssHulp.Visibility = Visibility.Hidden;
                this.sskitsSing.Visibility = Visibility.Hidden;
            }
            catch (Exception ex) { ssEventLog.logerror(ex, CurrentDirectory); }
        }

        private void AddWisard_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // Only a collapse counts; hiding the wizard through switchView or resetview sets
                // Hidden, so it does not trigger this.
                if (this.AddWisard.Visibility == Visibility.Collapsed)
                {
                    // The wizard closed itself after saving: an edit is over, as after "Tuis".
                    this.ssSavedLit1.IsEdit = false;
                    resetview();
                }
            }
            catch (Exception ex) { ssEventLog.logerror(ex, CurrentDirectory); }
        }

        /// <summary>
        /// Stores the type and passes it to the saved list, start screen, wizard and main view.
        /// </summary>
        public void SetAppType(string AppType)
        {
            try
            {
                this.AppType = AppType;
                this.ssSavedLit1.SetAppType(AppType);
                this.Startup.SetAppType(AppType);
                this.AddWisard.SetAppType(AppType);
                this.MainView.SetAppType(AppType);
            }
            catch (Exception ex) { ssEventLog.logerror(ex, CurrentDirectory); }
        }

        /// <summary>
        /// Hands the working directory to seven child views, then keeps the control disabled behind
        /// the loading panel until the worker finishes.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.CurrentDirectory = Directory.GetCurrentDirectory();
            this.Startup.SetCurrentDirectory(CurrentDirectory);
            this.AddWisard.SetCurrentDirectory(CurrentDirectory);
            this.MainView.SetCurrentDirectory(CurrentDirectory);
            this.playyyyyy.SetCurrentDirectory(CurrentDirectory);
            this.ssSavedLit1.SetCurrentDirectory(CurrentDirectory);
            this.ssHulpbronne1.SetCurrentDirectory(CurrentDirectory);
            this.ssHulp.SetCurrentDirectory(CurrentDirectory);
            this.IsEnabled = false;
            this.Updatepanel.Visibility = Visibility.Visible;
            this.worker.RunWorkerAsync();
        }

        /// <summary>
        /// Enables concordance in both wizard editors and in quick sing, shows the quick sing
        /// button, hides the trial switch and swaps to the Plus group box.
        /// </summary>
        private void switch_To_Plus()
        {
            this.AddWisard.addCreatelitergu.ActivateKonkordansie();
            this.AddWisard.addVoorCreatelitergu.ActivateKonkordansie();
            this.sskitsSing.ActivateKonkordansie();
            this.Startup.txtVersion.Text = ssGlobal.myVersion.ToString();
            this.Startup.btnkitsSing.Visibility = Visibility.Visible;

            this.@switch.Visibility = Visibility.Collapsed;
            this.V2GB.Visibility = Visibility.Collapsed;
            this.PlusGB.Visibility = Visibility.Visible;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The nine trailing characters of Settings.txt as read by populateInfo; switch_Click maps
        /// this value to the trials left.
        /// </summary>
        public string democount { get; set; }

        /// <summary>
        /// Each known counter value gives a count of trials left and the value to store after one
        /// more trial. For example, "372029322" gives 4 left and stores "372029327", and
        /// "372029325" gives 1 left and stores "372029326", which then gives 0.
        /// </summary>
        private void switch_Click(object sender, RoutedEventArgs e)
        {
            int i = 0;
            string change = "372029326";

            switch (democount)
            {
                case "372029321":
                    i = 5;
                    change = "372029322";
                    break;
                case "372029322":
                    i = 4;
                    change = "372029327";
                    break;
                case "372029327":
                    i = 3;
                    change = "372029328";
                    break;
                case "372029328":
                    i = 2;
                    change = "372029325";
                    break;
                case "372029325":
                    i = 1;
                    change = "372029326";
                    break;
                case "372029326":
                    i = 0;
                    break;
                // An unknown or null counter, for example when Settings.txt was missing, gives
                // zero trials.
                default:i = 0;
                    break;
            }

            if (i == 0)
            {
                MessageBox.Show("Jammer jy al jou geleenthede opgebruik om Singsaam Plus te toets");
                return;
            }
            MessageBoxResult result = MessageBox.Show("Jy het nog net " + (i) + " kanse oor om SingSaam Plus te toets.\nWil jy dit nou probeer?", "", MessageBoxButton.YesNo);
            if (result == MessageBoxResult.Yes)
            {
                i--;
                this.switch_To_Plus_Demo();
                // The layout switch lasts only for this session; the stored counter keeps the used
                // trial.
                this.updateSettings(change);
            }
        }

        public bool isfake { get; set; }

        /// <summary>
        /// Like switch_To_Plus, but it hides the wizard's save button, shows the demo notice,
        /// leaves quick sing's concordance off and labels the version "Demo Plus".
        /// </summary>
        private void switch_To_Plus_Demo()
        {
            this.AddWisard.addCreatelitergu.ActivateKonkordansie();
            this.AddWisard.addVoorCreatelitergu.ActivateKonkordansie();
            this.AddWisard.btnsave.Visibility = Visibility.Hidden;
            this.AddWisard.txtdemo.Visibility = Visibility.Visible;
            this.Startup.btnkitsSing.Visibility = Visibility.Visible;
            this.@switch.Visibility = Visibility.Collapsed;
            this.Startup.txtVersion.Text = "Demo Plus";
            this.V2GB.Visibility = Visibility.Collapsed;
            this.PlusGB.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Replaces the last nine characters with the new counter and leaves the encrypted part
        /// untouched. It throws if the file is missing or shorter than nine characters, and no
        /// catch here handles that.
        /// </summary>
        private void updateSettings(string nextCount)
        {
            string location = this.CurrentDirectory;
            String text = File.ReadAllText(location + "\\Settings.txt");
            text = text.Remove(text.Length - 9);
            text += nextCount;


            File.WriteAllText(location + "\\Settings.txt", text);
        }
    }
}
