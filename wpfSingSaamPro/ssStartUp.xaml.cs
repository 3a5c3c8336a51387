/*
 * Start-up menu control: each button stores a SelectionTypes value in Selection and raises
 * SelectionMakeEvent, and the host reads Selection from the sender to decide which view to open.
 * When loaded, it looks for Settings.txt under CurrentDirectory and, if the file is absent, hides
 * itself while a demo-version dialog runs modally. It also offers a static helper that decrypts
 * Base64 text with Triple DES.
 */
using System;
using System.Text;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Media;
namespace wpf_Sing_Saam_Pro
{
    /// <summary>
    /// The numeric values are set explicitly, so reordering the members does not change them.
    /// </summary>
    public enum SelectionTypes
    {
        SkepLit = 0,
        kitsSing=1,
        savedLit=2,
        HulpBronne = 3,
        Updates = 4,
        Hulp = 5,
        MainView = 6
    }
    public partial class ssStartUp : UserControl
    {

        public string AppType { get; set; }
        public ssStartUp()
        {
            InitializeComponent();
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
       /// <summary>
       /// Derives the Triple DES key from the MD5 hash of the ASCII key text, which is 16 bytes and
       /// so a two-key Triple DES key, then decrypts the Base64 input in ECB mode and returns the
       /// ASCII result. On any failure it returns "Wrong Input. " followed by the exception message
       /// instead of throwing, so callers get a string either way.
       /// </summary>
       public static string Decrypt(string strEncrypted, string strKey)
        {
            try
            {
                TripleDESCryptoServiceProvider objDESCrypto = new TripleDESCryptoServiceProvider();
                MD5CryptoServiceProvider objHashMD5 = new MD5CryptoServiceProvider();
                byte[] byteHash, byteBuff;
                string strTempKey = strKey;
                byteHash = objHashMD5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(strTempKey));
                objHashMD5 = null;
                objDESCrypto.Key = byteHash;
                // ECB uses no IV, so only the key has to match the encrypting side.
                objDESCrypto.Mode = CipherMode.ECB; //CBC, CFB
                byteBuff = Convert.FromBase64String(strEncrypted);
                string strDecrypted = System.Text.Encoding.ASCII.GetString(objDESCrypto.CreateDecryptor().TransformFinalBlock(byteBuff, 0, byteBuff.Length));
                objDESCrypto = null;
                return strDecrypted;
            }
            catch (Exception ex)
            {
                return "Wrong Input. " + ex.Message;
            }

        }
        private void MBSError()
        {
            MessageBox.Show("test");
        }
        /// <summary>
        /// Raised by every menu button after Selection has been set, so handlers must read
        /// Selection inside the handler.
        /// </summary>
        public event EventHandler SelectionMakeEvent;
        public SelectionTypes Selection { get; set; }
        protected virtual void OnSelectionMakeEvent(EventArgs e)
        {
            if (this.SelectionMakeEvent != null)
                this.SelectionMakeEvent(this, e);
        }

        private void btnskeplit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Selection = SelectionTypes.SkepLit;
                OnSelectionMakeEvent(EventArgs.Empty);
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
           

        }
        private void btnSavedList_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Selection = SelectionTypes.savedLit;
                OnSelectionMakeEvent(EventArgs.Empty);
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }
        private void btnhulpbronne_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Selection = SelectionTypes.HulpBronne;
                OnSelectionMakeEvent(EventArgs.Empty);
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }
        private void btnUpdates_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Selection = SelectionTypes.Updates;
                OnSelectionMakeEvent(EventArgs.Empty);
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }
        private void btnSettings_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Selection = SelectionTypes.Hulp;
                OnSelectionMakeEvent(EventArgs.Empty);
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }
        internal void SetAppType(string AppType)
        {
            this.AppType = AppType;
        }
        internal void SetCurrentDirectory(string CurrentDirectory)
        {
            this.CurrentDirectory = CurrentDirectory;
        }
        /// <summary>
        /// Read by the Loaded handler, so it must be set before the control loads.
        /// </summary>
        public string CurrentDirectory { get; set; }

        /// <summary>
        /// Only changes the version label text.
        /// </summary>
        internal void switchToPrimium()
        {
            txtVersion.Text = "Premium";
            
        }

        private void btnkitsSing_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Selection = SelectionTypes.kitsSing;
                OnSelectionMakeEvent(EventArgs.Empty);
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the presence of the file under CurrentDirectory is checked; its contents are
            // not read.
            bool islicenced = SytaNor.ssGetter.CheckFileExist("Settings.txt", CurrentDirectory);
            if (!islicenced)
            {
                // The menu is collapsed while the modal dialog blocks and is shown again once the
                // dialog closes.
                this.Visibility = Visibility.Collapsed;
                frmDemoVersion frm = new frmDemoVersion();
                frm.ShowDialog();
                this.Visibility = Visibility.Visible;
            }
        }
    }
}
