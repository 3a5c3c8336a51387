/*
 * A help panel whose help button lists the files of the Training folder under CurrentDirectory as
 * buttons, each opening its file through the shell. Other buttons open a mail window for a fixed
 * recipient, with or without the error log attached, or save a copy of that log to a file the user
 * picks. Every path is built from CurrentDirectory, so it must be set, through SetCurrentDirectory
 * or the property, before these buttons are used. A failed mail attempt shows an error panel, and
 * a separate button hides each panel again.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Serialization;
using System.Diagnostics;
using Microsoft.Win32;
using SytaNor;


namespace wpf_Sing_Saam_Pro
{
    /// <summary>
    /// Interaction logic for ssHelp.xaml
    /// </summary>
    public partial class ssHelp : UserControl
    {
        /// <summary>
        /// Filled by ssGetter.get_files_In_dirctory. The keys become the button captions, and the
        /// values are what btnPlay_Click hands to Process.Start.
        /// </summary>
        Dictionary<string, string> HelpVidioitems;

        public string CurrentDirectory { get; set; }

        public ssHelp()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// The buttons are rebuilt from scratch each time help opens, so files added to the folder
        /// appear the next time. The entry keyed "Thumbs" gets no button.
        /// </summary>
        private void populatePlaylist()
        {
            string trainingFolder=CurrentDirectory+"\\singsaamDB\\Training";
            HelpVidioitems = ssGetter.get_files_In_dirctory(trainingFolder,"*");
            lstrplaylist.Children.Clear();
            
            foreach (KeyValuePair<string, string> item in HelpVidioitems)
            {
                if (item.Key !="Thumbs")
                {
                
                Button wpfbutton = new Button();
                wpfbutton.FontSize = 25;
                wpfbutton.Content = item.Key;
                wpfbutton.Margin = new Thickness(10);
                wpfbutton.Click += new RoutedEventHandler(btnPlay_Click);
                wpfbutton.Width = 300;
                wpfbutton.Height = 75;

                lstrplaylist.Children.Add(wpfbutton);
                }
            }
        }

        
        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                
                // The caption is the dictionary key, so the lookup depends on HelpVidioitems still
                // being the map that built these buttons. Process.Start then opens the file with
                // the program the shell associates with it.
                string filepath = HelpVidioitems[(sender as Button).Content.ToString()];
                System.Diagnostics.Process.Start(filepath);
            }
            catch (Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }
        }


        private void btnfacebook_Click(object sender, RoutedEventArgs e)
        {
            // Opens a fixed web page through the shell's default handler.
            System.Diagnostics.Process.Start("https://www.facebook.com/pages/Example-Page/100000000000000");
        }

        private void htnError_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                
            // The error log is attached, so the mail window opens with it already included.
            string errorLogPath=CurrentDirectory+"\\singsaamDB\\ErrorLogs\\errors.txt";
            MAPI mapi = new MAPI();

            mapi.AddAttachment(errorLogPath);
            mapi.AddRecipientTo("support@vendor.example");
            

            int _iRetCode = mapi.SendMailPopup("Ek het hulp nodig", "");
            // Only return codes above 1 show the error panel; 0 and 1 leave it hidden. Any
            // exception from the mail call shows the panel too.
            if (_iRetCode>1)
            {
                errorvout.Visibility = Visibility.Visible;
            }
            }
            catch (Exception ex)
            {
                errorvout.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Same mail flow as htnError_Click but without an attachment; a failure shows errorvraag,
        /// which Button_Click_1 hides again.
        /// </summary>
        private void btnNavrae_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                MAPI mapi = new MAPI();
                mapi.AddRecipientTo("Help@vendor.example");


                int _iRetCode = mapi.SendMailPopup("Ek het hulp nodig", "");
                if (_iRetCode > 1)
                {
                    errorvraag.Visibility = Visibility.Visible;
                }
            }
            catch(Exception ex)
            {
                errorvraag.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Hides the panel that htnError_Click shows on failure.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            errorvout.Visibility = Visibility.Hidden;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            errorvraag.Visibility = Visibility.Hidden;
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            gridHelp.Visibility = Visibility.Hidden;
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            // The list is refreshed before the grid becomes visible, so it reflects the folder's
            // current contents.
            populatePlaylist();
            gridHelp.Visibility = Visibility.Visible;
        }

        internal void SetCurrentDirectory(string CurrentDirectory)
        {
            this.CurrentDirectory = CurrentDirectory;
        }

        /// <summary>
        /// Copies the error log to the chosen path and overwrites any file already there.
        /// Cancelling the dialog gives false or null, and nothing is copied. A missing log or a
        /// failed copy is logged.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.SaveFileDialog save = new Microsoft.Win32.SaveFileDialog();
                save.FileName = "Error.txt";
                save.DefaultExt = ".txt";
                save.Filter = "Text documents (.txt)|*.txt";

                bool? result = save.ShowDialog();

                if (result==true)
                {
                    string filepath=save.FileName;
                    File.Copy(CurrentDirectory + "\\singsaamDB\\ErrorLogs\\Errors.txt", filepath, true);
                }
            }
            catch (Exception ex)
            {
                ssEventLog.logerror(ex, CurrentDirectory);
            }
        }
    }
}
