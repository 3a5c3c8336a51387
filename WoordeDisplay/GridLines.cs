/*
 * Holds three column widths and three row heights. frmMasterDisplay.updateDisplayLines copies
 * them, in order, onto the first three columns and rows of its main grid. SetAndApplyStyle and
 * DoSetup pass one instance along and keep it as CurrentGridLines.
 */
namespace WoordeDisplay
{
   public class GridLines
    {
       #region MagigWall Kolomne
       /// <summary>
       /// MWC0 to MWC2 map to grid columns 0 to 2.
       /// </summary>
       private System.Windows.GridLength _mwc0;

       public System.Windows.GridLength MWC0
       {
           get { return _mwc0; }
           set { _mwc0 = value; }
       }

       private System.Windows.GridLength _mwc1;

       public System.Windows.GridLength MWC1
       {
           get { return _mwc1; }
           set { _mwc1 = value; }
       }

       private System.Windows.GridLength _mwc2;

       public System.Windows.GridLength MWC2
       {
           get { return _mwc2; }
           set { _mwc2 = value; }
       }
       #endregion

       #region MagicWall Rye
       /// <summary>
       /// MHR0 to MHR2 map to grid rows 0 to 2.
       /// </summary>
       private System.Windows.GridLength _mhr0;

       public System.Windows.GridLength MHR0
       {
           get { return _mhr0; }
           set { _mhr0 = value; }
       }

       private System.Windows.GridLength _mhr1;

       public System.Windows.GridLength MHR1
       {
           get { return _mhr1; }
           set { _mhr1 = value; }
       }

       private System.Windows.GridLength _mhr2;

       public System.Windows.GridLength MHR2
       {
           get { return _mhr2; }
           set { _mhr2 = value; }
       }
       #endregion

   }
}
