/*
 * Works out how many bytes an update needs by downloading a manifest XML into the given directory,
 * parsing each File entry into an UpdateViewModel, and comparing each entry with the local file at
 * the same relative path. CheckForUpdates drives the flow: it downloads, then parses, then
 * CheckFiles adds up the byte counts that CheckFile returns for each file. PingServer checks that
 * a host is reachable, and updateUpdater fetches the updater executable; CheckForUpdates calls
 * neither of them.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;

namespace UpdateCheck
{
    public static class UpdateCheck
    {
        /// <summary>
        /// Function checks online xml file and returns the number of bytes to download.
        /// </summary> 
        public static long CheckForUpdates(string CurrentDirectory)
        {
            // The manifest is saved as UpdateDB.xml next to the program files and replaces any
            // earlier copy; DownloadFile throws if the download fails, so no byte count is
            // returned in that case.
            string XMLpath = CurrentDirectory + "\\UpdateDB.xml";
            using (var client = new WebClient())
            {
                client.DownloadFile(
                   "http://www.update-server.example/update/UpdateDB.xml", XMLpath);
            }

            // uvm is the entry being filled in; each File element adds the current entry to the
            // list before starting a new one, so the first entry added is the empty starting
            // instance, and CheckFiles skips it because its path is null.
            UpdateViewModel uvm = new UpdateViewModel();
            var _listUpdateViewModel = new List<UpdateViewModel>();

            using (XmlReader reader = XmlReader.Create(XMLpath))
            {
                while (reader.Read())
                {
                    if (reader.IsStartElement())
                    {
                        switch (reader.Name)
                        {
                            case "File":
                                // Each element's value is read from its first attribute, whatever
                                // that attribute is named; filepath, Version, Moddate and length
                                // set fields on the most recent File entry.
                                reader.MoveToFirstAttribute();
                                _listUpdateViewModel.Add(uvm);
                                uvm = new UpdateViewModel();
                                uvm.name = reader.Value;
                                break;
                            case "filepath":
                                reader.MoveToFirstAttribute();
                                uvm.path = reader.Value;
                                break;
                            case "Version":
                                reader.MoveToFirstAttribute();
                                uvm.Version = reader.Value;
                                break;
                            case "Moddate":
                                reader.MoveToFirstAttribute();
                                // DateTime.Parse here and int.Parse below throw on text they
                                // cannot read, which ends the whole check.
                                uvm.ModDate = DateTime.Parse(reader.Value);
                                break;
                            case "length":
                                reader.MoveToFirstAttribute();
                                uvm.length = int.Parse(reader.Value);
                                break;
                        }
                    }
                }
            }
            // The last File entry is only added here, after the reader reaches the end of the
            // document.
            _listUpdateViewModel.Add(uvm);

            return CheckFiles(_listUpdateViewModel, CurrentDirectory);
        }

        private static long CheckFiles(List<UpdateViewModel> _listUpdateViewModel, string CurrentDirectory)
        {
            long UpdateLength = 0;
            foreach (UpdateViewModel uvm in _listUpdateViewModel)
            {
                // Entries without a path, and any whose name contains Update, are left out of the
                // total.
                if (uvm.path == null || uvm.name.Contains("Update"))
                {
                    continue;
                }
                else
                {
                    UpdateLength += CheckFile(uvm, CurrentDirectory);
                }
            }
            return UpdateLength;
        }


        /// <summary>
        /// Returns the entry's length when the local file is missing, when its version string
        /// differs, or when it is older than the manifest date; otherwise returns zero.
        /// </summary>
        private static int CheckFile(UpdateViewModel uvm, string CurrentDirectory)
        {
            int result = 0;

            // The relative path is appended with no separator added, so manifest paths must start
            // with one, for example "\bin\a.dll".
            string path = CurrentDirectory + uvm.path;

            if (File.Exists(path))
            {
                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(path);

                String CurrentVersion = myFileVersionInfo.FileVersion;
                FileInfo fi = new FileInfo(path);

                bool Mismatch = false;
                bool Update = false;
                if (CurrentVersion != null && !string.IsNullOrEmpty(uvm.Version))
                {
                    if (CurrentVersion != uvm.Version)
                    {
                        Mismatch = true;
                    }
                }

                // Any positive gap counts: a manifest date of 10:05 against a local write time of
                // 10:00 gives 5 minutes and marks the file for update.
                if ((uvm.ModDate - fi.LastWriteTime).TotalMinutes > 0)
                {
                    Update = true;
                }

                if (Mismatch || Update)
                    result = uvm.length;
            }
            else
            {
                result = uvm.length;
            }
            return result;
        }

        /// <summary>
        /// Returns true only when the ping reply reports success; a PingException is caught and
        /// gives false.
        /// </summary>
        public static bool PingServer()
        {
            bool PingSuccess = false;

            Ping p = new Ping();
            try
            {
                PingReply r = p.Send("203.0.113.10");
                PingSuccess = r.Status == IPStatus.Success;
            }
            catch (PingException)
            {
            }
            p.Dispose();
            return PingSuccess;
        }


        /// <summary>
        /// Downloads the updater executable into the given directory, replacing any existing copy.
        /// </summary>
        public static void updateUpdater(string CurrentDirectory)
        {
            string path = CurrentDirectory + "\\ssUpdater.exe";

            using (var client = new WebClient())
            {
                client.DownloadFile(
                   "http://www.update-server.example/update/ssUpdater.exe",
                   path);
            }
        }
    }

    /// <summary>
    /// Plain data holder for one manifest File entry, filled in by CheckForUpdates and read by
    /// CheckFile.
    /// </summary>
    public class UpdateViewModel
    {
        private string _name;
        private string _path;
        private string _Version;
        private DateTime _ModDate;
        private int _length;


        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string path
        {
            get { return _path; }
            set { _path = value; }
        }

        public string Version
        {
            get { return _Version; }
            set { _Version = value; }
        }
        public DateTime ModDate
        {
            get { return _ModDate; }
            set { _ModDate = value; }
        }
        public int length
        {
            get { return _length; }
            set { _length = value; }
        }



    }

}
