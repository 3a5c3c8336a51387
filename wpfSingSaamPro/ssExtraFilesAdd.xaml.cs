using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace wpf_Sing_Saam_Pro
{
    /// <summary>
    /// Picks items of the extra music (singsaamDB\LoadedMusic, keys "Title (mm:ss)") into a list
    /// for one part of the service.
    /// </summary>
    public partial class ssExtraFilesAdd : UserControl
    {
        /// <summary>
        /// The caller's list itself once SetItemSource has run, so every edit here shows in it.
        /// </summary>
        private List<string> itemList = new List<string>();

        public string CurrentDirectory { get; set; }

        public bool editMode { get; set; }

        public ssExtraFilesAdd()
        {
            InitializeComponent();
            lbSelected.ItemsSource = itemList;
        }

        /// <summary>
        /// The extra music is listed anew each time the control is shown, so music added under
        /// Hulpbronne appears.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if ((bool)e.NewValue)
                {
                    lbAvalible.ItemsSource = SytaNor.ssGetter.get_extra_Music(CurrentDirectory).Keys;
                }
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lbAvalible.SelectedItem == null)
                {
                    return;
                }
                itemList.Add((string)lbAvalible.SelectedItem);
                lbSelected.Items.Refresh();
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lbSelected.SelectedIndex == -1)
                {
                    return;
                }
                itemList.RemoveAt(lbSelected.SelectedIndex);
                lbSelected.Items.Refresh();
            }
            catch (Exception ex)
            {
                SytaNor.ssEventLog.logerror(ex, CurrentDirectory);
            }
        }

        internal void SetCurrentDirectory(string CurrentDirectory)
        {
            this.CurrentDirectory = CurrentDirectory;
        }

        internal void SetItemSource(List<string> list)
        {
            itemList = list;
            lbSelected.ItemsSource = itemList;
            lbSelected.Items.Refresh();
        }

        public List<string> GetItemSource()
        {
            return itemList;
        }

        /// <summary>
        /// Empties the list in place, so the list handed to SetItemSource is emptied too.
        /// </summary>
        internal void clearControl()
        {
            itemList.Clear();
            lbSelected.Items.Refresh();
        }
    }
}
