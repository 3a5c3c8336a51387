/*
 * The tile shows one verse's lines under a heading and keeps that verse's key. A click sends the
 * key to whichever parent was set, Createlitergu or KitsSpeel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace wpf_Sing_Saam_Pro
{
    /// <summary>
    /// A tile with the text of one verse ("Kies woorde"). Clicking it adds that verse through the
    /// parent's setClick.
    /// </summary>
    public partial class ssDisplay : UserControl
    {
        private string key;
        private Createlitergu createParent;
        private KitsSpeel kitsParent;

        public ssDisplay()
        {
            InitializeComponent();
        }

        public void SetWords(string key, List<string> lines)
        {
            this.key = key;
            // The lines are joined one per row; the key is used only when the tile is clicked.
            txtWords.Text = String.Join(Environment.NewLine, lines);
        }

        public void SetHeading(string heading)
        {
            txtHeading.Text = heading;
        }

        public void SetParent(Createlitergu parent)
        {
            createParent = parent;
        }

        public void SetParent(KitsSpeel parent)
        {
            kitsParent = parent;
        }

        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // If both parents are set, Createlitergu wins; if neither is, the click does
                // nothing. Exceptions from setClick are logged, not rethrown.
                if (createParent != null)
                {
                    createParent.setClick(key);
                }
                else if (kitsParent != null)
                {
                    kitsParent.setClick(key);
                }
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex);
            }
        }
    }
}
