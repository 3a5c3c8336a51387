/******************************
 * 
 *  Check for updates
 *  and compute the size of all updateable files
 *
 ******************************/

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Net;
using System.Net.NetworkInformation;
using System.IO;
using System.Diagnostics;

namespace UpdateCheck
{
    public static class UpdateCheck
    {
        /// <summary>
        /// Downloads the manifest into CurrentDirectory, builds one UpdateViewModel per File
        /// element, then returns the total download length of entries that are missing locally or
        /// out of date. Download and parse errors are not caught, so they reach the caller.
        /// </summary>
        public static Int64 CheckForUpdates(String CurrentDirectory)
        {
            // A backslash is prepended, so CurrentDirectory should have no trailing separator; any
            // existing manifest at this path is overwritten.
            string outputFile = CurrentDirectory + "\\UpdateDBBasic.xml";

            using (WebClient web = new WebClient())
            {
                web.DownloadFile(Properties.Settings.Default.UpdateServer + "UpdateDBBasic.xml", outputFile);
            }

            UpdateViewModel _updateViewModel = new UpdateViewModel();
            List<UpdateViewModel> _listUpdateViewModel = new List<UpdateViewModel>();

            using (XmlReader reader = XmlReader.Create(outputFile))
            {
                while (reader.Read())
                {
                    {
                        if (reader.IsStartElement())
                        {
                            switch (reader.Name)
                            {
                                // A File element stores the entry being built and starts a new one
                                // named by its first attribute. Following child elements fill in
                                // that new entry.
                                case "File":
                                    // Each field is read from the element's first attribute only,
                                    // so any other attributes are ignored.
                                    reader.MoveToFirstAttribute();
                                    _listUpdateViewModel.Add(_updateViewModel);
                                    _updateViewModel = new UpdateViewModel();
                                    _updateViewModel.name = reader.Value;
                                    break;
                                case "filepath":
                                    reader.MoveToFirstAttribute();
                                    _updateViewModel.path = reader.Value;
                                    break;
                                case "Version":
                                    reader.MoveToFirstAttribute();
                                    _updateViewModel.Version = reader.Value;
                                    break;
                                case "Moddate":
                                    reader.MoveToFirstAttribute();
                                    // DateTime.Parse uses the current culture, and an unparsable
                                    // date throws.
                                    _updateViewModel.ModDate = DateTime.Parse(reader.Value);
                                    break;
                                case "length":
                                    reader.MoveToFirstAttribute();
                                    // Non-numeric text, or a value outside the Int32 range, throws
                                    // here.
                                    _updateViewModel.length = int.Parse(reader.Value);
                                    break;
                            }
                        }
                    }
                }
            }
            // Stores the last entry, since no later File element will add it.
            _listUpdateViewModel.Add(_updateViewModel);

            return CheckFiles(_listUpdateViewModel, CurrentDirectory);
        }

        //****************************************************************
        private static Int64 CheckFiles(List<UpdateViewModel> _listUpdateViewModel, String CurrentDirectory)
        {
            // The 64-bit total lets many Int32 lengths add up past the 2 GB range of one file.
            Int64 length = 0;

            foreach (var file in _listUpdateViewModel)
            {
                // Entries without a path, and entries whose name contains "Update", add nothing to
                // the total.
                if (file.path != null && !file.name.Contains("Update"))
                {
                    length += CheckFile(file, CurrentDirectory);
                }
            }
            return length;
        }
        //****************************************************************
        private static Int32 CheckFile(UpdateViewModel uvm, String CurrentDirectory)
        {
            Int32 length = 0;

            // The manifest path is appended as is, so \bin\app.dll becomes
            // CurrentDirectory\bin\app.dll.
            string FilePath = CurrentDirectory + uvm.path;

            if (File.Exists(FilePath)) //Check DB filepath exists
            {
                bool versionMismatch = false;
                bool newerOnServer = false;

                /*  VERSION     */
                
                System.Diagnostics.FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(FilePath);
                string fileVersion = fvi.FileVersion;

                /*  DateTime    */
                FileInfo fi = new FileInfo(FilePath);

                // This counts only when both the local file and the manifest give a version. Any
                // string difference triggers it, including a server version that is older.
                if (fileVersion != null
                        && !string.IsNullOrEmpty(uvm.Version)
                        && fileVersion != uvm.Version) versionMismatch = true;

                // The server date must be at least one minute after the local last write. Server
                // 10:05:00 against local 10:03:30 gives 1.5 minutes, so the entry counts; local
                // 10:04:30 gives 0.5, so it does not.
                if ((uvm.ModDate - fi.LastWriteTime).TotalMinutes >= 1) newerOnServer = true;

                //**********************************************************


                try
                {
                    // Either condition adds the whole manifest length, because the file is
                    // downloaded in full.
                    if ( versionMismatch == true || newerOnServer == true)
                    {
                        length = uvm.length;
                    }
                    else
                    {
                        length = 0;
                    }

                }
                catch { }

            }
            else
            {
                //shows whole file length to download because file not present
                length = uvm.length;
            }

            return length;
        }
        //****************************************************************
        public static bool PingServer()
        {
            bool pingable = false;

            Ping pinger = new Ping();

            try
            {
                // Any status other than Success, such as TimedOut, returns false. A PingException,
                // for example from a host that cannot be resolved, is caught and also returns
                // false.
                PingReply reply = pinger.Send(Properties.Settings.Default.PingHost);
                pingable = reply.Status == IPStatus.Success;
            }
            catch (PingException)
            {
                // Discard PingExceptions and return false;
            }
            pinger.Dispose();
            return pingable;
        }

        /// <summary>
        /// Downloads the updater executable from the server over the copy in CurrentDirectory.
        /// Errors reach the caller.
        /// </summary>
        public static void updateUpdater(String CurrentDirectory)
        {
            string outputFile = CurrentDirectory + "\\ssUpdaterBasic.exe";

            using (WebClient web = new WebClient())
            {
                web.DownloadFile(Properties.Settings.Default.UpdateServer + "ssUpdaterBasic.exe", outputFile);
            }
        }
    }
}
