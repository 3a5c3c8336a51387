/*
 * Loads song rows and lyric lines from embedded XML resources into in-memory lists and a
 * dictionary, answers lookups by song key, and keeps a small favourites map in a text file. Read
 * picks demo or full resources by version and parses them into XDocuments. It then starts
 * background workers that each fill one collection and raise a loaded flag. It polls those five
 * flags once a second, so construction blocks until every collection is filled. Favourites are
 * read by the worker that fills the "s" list and are rewritten in full on each update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ComponentModel;
using System.Xml.Linq;
using DAL.Properties;

namespace DAL
{
	/// <summary>
	/// Stores a set of songs
	/// </summary>
    public class MelodieDB
    {
        #region "Variables"
        /// <summary>
        /// Rows whose PS value contains none of the letters l, s, g or h; filled by
        /// workerPS_DoWork.
        /// </summary>
        private List<PSDBViewModel> psbpsvm;
        /// <summary>
        /// Rows whose PS value contains "s" in any case, in document order.
        /// </summary>
        private List<PSDBViewModel> ssbpsvm;
        private List<PSDBViewModel> lBpsvm;
        /// <summary>
        /// The same rows as the "s" list, reordered by the numeric value of OuNommer.
        /// </summary>
        private List<PSDBViewModel> ssb_old_psvm;
        /// <summary>
        /// Lyric document for the "l" songs; parsed only for versions whose name lacks "Demo", so
        /// it can stay null.
        /// </summary>
        XDocument xwoordDocLB;
        XDocument xwoordDocPSB;
        private Dictionary<string, string> _favorites;
        /// <summary>
        /// Lyric lines keyed by PSNO with a single-digit part after the colon padded to two digits;
        /// both lyric workers add to it, hence the lock on insert.
        /// </summary>
        private Dictionary<string, List<string>> psWoorde;
        private XDocument xdoc;
        /// <summary>
        /// The five flags below are the only signal Read's wait loop uses to know the workers have
        /// finished.
        /// </summary>
        private bool psBoekLoaded;
        private bool ssBoekLoaded;
        private bool woordePSbLoaded;
        private bool woordeLBLoaded;
        private bool _LBLoaded;
        #endregion
        #region "Public Functions"

        /// <summary>
        /// Returns only after every background load started by Read has raised its flag.
        /// </summary>
        public MelodieDB(SSVersions myversion)
        {
            Read(myversion);
        }
        #region "Properties"
        public List<PSDBViewModel> PS_listpsvm
        {
            get { return psbpsvm; }
            set { psbpsvm = value; }
        }


        public List<PSDBViewModel> SB_listpsvm
        {
            get { return ssbpsvm; }
            set { ssbpsvm = value; }
        }
        public List<PSDBViewModel> LB_listpsvm
        {
            get { return lBpsvm; }
            set { lBpsvm = value; }
        }

        public List<PSDBViewModel> SB_old_listpsvm
        {
            get { return ssb_old_psvm; }
            set { ssb_old_psvm = value; }
        }

        public XDocument XDOCWoorde_LB
        {
            get { return xwoordDocLB; }
            set { xwoordDocLB = value; }
        }

        public XDocument XDOCWoorde_PSB
        {
            get { return xwoordDocPSB; }
            set { xwoordDocPSB = value; }
        }

        public Dictionary<string, string> favorites
        {
            get { return _favorites; }
            set { _favorites = value; }
        }
        public Dictionary<string, List<string>> PS_Woorde
        {
            get { return psWoorde; }
            set { psWoorde = value; }
        }
        /// <summary>
        /// Replaces every collection and clears the flags before starting workers, so each call
        /// rebuilds the data from scratch.
        /// </summary>
        public void Read(SSVersions _MyVersion)
        {
            MyVersion = _MyVersion;

            favorites = new Dictionary<string, string>();
            PS_listpsvm = new List<PSDBViewModel>();
            SB_listpsvm = new List<PSDBViewModel>();
            SB_old_listpsvm = new List<PSDBViewModel>();
            LB_listpsvm=new List<PSDBViewModel>();
            PS_Woorde = new Dictionary<string, List<string>>();
            // Cleared here so the wait loop below waits for this load's workers and not an earlier
            // run; LBLoaded is cleared further down before its worker starts.
            PSLoaded = SBLoaded = WoordeLoaded_PSB = WoordeLoaded_LB = false;

            string result;
            if (MyVersion == SSVersions.ProDemo || MyVersion == SSVersions.BybelMediaDemo)
                result = Properties.Resources.Psalms_Demo;
            else
                result = Properties.Resources.ProPsalms;

            XDOC = XDocument.Parse(result);



            // Tests the enum name, so any version whose name contains "Demo" gets only the demo
            // lyric document and leaves XDOCWoorde_LB unset.
            if (MyVersion.ToString().Contains("Demo"))
            {
                XDOCWoorde_PSB = XDocument.Parse(Properties.Resources.SWoorde_Demo);
            }
            else
            {
                XDOCWoorde_LB = XDocument.Parse(Properties.Resources.SSWoorde_LB);

                XDOCWoorde_PSB = XDocument.Parse(Properties.Resources.SSWoorde_PSB);
            }

                     
 

            // The lyric worker for the PSB document runs for every version.
            BackgroundWorker workerWoorde = new BackgroundWorker();

            workerWoorde.DoWork += new DoWorkEventHandler(workerWoorde_DoWork);
            workerWoorde.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerWoorde_RunWorkerCompleted);
            workerWoorde.RunWorkerAsync();

            // Only these two versions load the "l" lyrics; for any other version the flag is
            // raised at once so the wait loop does not wait for a worker that never starts.
            if (MyVersion == SSVersions.Media || MyVersion == SSVersions.BybelMediaDemo)
            {

                BackgroundWorker workerWoorde_LB = new BackgroundWorker();
                workerWoorde_LB.DoWork += new DoWorkEventHandler(workerWoorde_LB_DoWork);
                workerWoorde_LB.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerWoorde_LB_RunWorkerCompleted);
                workerWoorde_LB.RunWorkerAsync();
            }
            else
            {
                WoordeLoaded_LB = true;
            }



            // These three workers only query XDOC, which was parsed above and must be set before
            // they start.
            BackgroundWorker workerPS = new BackgroundWorker();
            workerPS.DoWork += new DoWorkEventHandler(workerPS_DoWork);
            workerPS.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerPS_RunWorkerCompleted);
            workerPS.RunWorkerAsync();

                        BackgroundWorker workerSB = new BackgroundWorker();
            workerSB.DoWork += new DoWorkEventHandler(workerSB_DoWork);
            workerSB.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerSB_RunWorkerCompleted);
            workerSB.RunWorkerAsync();

            LBLoaded = false;
            BackgroundWorker workerlb = new BackgroundWorker();
            workerlb.DoWork += new DoWorkEventHandler(workerlb_DoWork);
            workerlb.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerlb_RunWorkerCompleted);
            workerlb.RunWorkerAsync();
            // Blocks the calling thread, checking once a second; each worker sets its own flag at
            // the end of DoWork, so this can end even before the completed handlers run.
            while (!SBLoaded || !PSLoaded || !WoordeLoaded_PSB || !WoordeLoaded_LB|| !LBLoaded)
            {

                System.Threading.Thread.Sleep(1000);
            }


        }

        /// <summary>
        /// Sets the flag a second time; DoWork has already set it when it finished normally.
        /// </summary>
        void workerWoorde_LB_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            WoordeLoaded_LB = true;
        }

        void workerWoorde_LB_DoWork(object sender, DoWorkEventArgs e)
        {
            // Needed because BybelMediaDemo starts this worker while the demo branch of Read never
            // parses the "l" lyric document.
            if (XDOCWoorde_LB != null)
            {


                // Each SWoorde element is wrapped in an anonymous object and unwrapped again in
                // the loop.
                var query = from t in XDOCWoorde_LB.Descendants("SWoorde")
                            select new { t };

                foreach (var parent in query)
                {
                    XElement ex = parent.t;
                    GetviewModelWoordeItem(ex);
                }
            }
            WoordeLoaded_LB = true;
        }

        void workerlb_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            LBLoaded = true;
        }

        void workerlb_DoWork(object sender, DoWorkEventArgs e)
        {
            // Any row whose PS value contains an "l" in either case goes to this list.
            var querylb = from t in XDOC.Descendants("Psalms")
                          where t.Element("PS").Value.ToLower().Contains("l")
                        select new { t };

            foreach (var parent in querylb)
            {
                XElement ex = parent.t;
                LB_listpsvm.Add(GetviewModelItem(ex));
            }
            LBLoaded = true;
        }

        void workerWoorde_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            WoordeLoaded_PSB = true;
        }

        void workerWoorde_DoWork(object sender, DoWorkEventArgs e)
        {
            var query = from t in XDOCWoorde_PSB.Descendants("SWoorde")
                        select new { t };

            foreach (var parent in query)
            {
                XElement ex = parent.t;
                GetviewModelWoordeItem(ex);
            }
            WoordeLoaded_PSB = true;
        }

        /// <summary>
        /// Turns one SWoorde element into its lyric lines and stores them under a normalised key.
        /// </summary>
        private void GetviewModelWoordeItem(XElement ex)
        {

            List<string> Woord = new List<string>();

            string psno = GetValueAsStringFromElement(ex, "PSNO");
            int colon = psno.IndexOf(":");
            // Takes the text from the colon on; without a colon the tail is empty and the key is
            // left as is.
            string psTail = colon >= 0 ? psno.Substring(colon) : "";
            // A tail such as ":1" has length 2, so "23:1" becomes "23:01", while "23:12" is
            // unchanged.
            if (psTail.Length == 2)
            {
                psno = psno.Insert(psno.IndexOf(":") + 1, "0");
            }
            // Reads R1, R2 and so on until the first missing or empty element, since the helper
            // returns "" for both; with R1 and R2 present and R3 absent, two lines are kept.
            bool searching = true;
            int ii = 1;
            while (searching)
            {
                string findR = "R" + ii.ToString();
                try
                {
                    string line = GetValueAsStringFromElement(ex, findR);
                    if (line == "") { searching = false; continue; }
                    Woord.Add(line);
                    ii += 1;
                }
                catch { searching = false; }
            }
            try
            {
                // The lock guards against the two lyric workers inserting at once; Add throws on a
                // duplicate key, the catch drops it, and the first entry for a key wins.
                lock (PS_Woorde) PS_Woorde.Add(psno, Woord);
            }
            catch (Exception) { }


        }

        void workerSB_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SBLoaded = true;
        }

        void workerSB_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                #region Skrifbewing
                var querySB = from t in XDOC.Descendants("Psalms")
                              where t.Element("PS").Value.ToLower().Contains("s")
                              select new { t };

                foreach (var parent in querySB)
                {
                    XElement ex = parent.t;
                    SB_listpsvm.Add(GetviewModelItem(ex));
                }

                // int.Parse throws on an empty or non-numeric OuNommer; then favourites are not
                // loaded, but the finally still raises SBLoaded so Read's wait can end.
                SB_old_listpsvm = (from x in SB_listpsvm
                                   orderby int.Parse(x.OuNommer)
                                   select x).ToList<PSDBViewModel>(); 
                #endregion
                // Favourites are loaded on this worker thread, so they become visible only once
                // SBLoaded is set.
                loadfavorites();
            }
            finally
            {
                SBLoaded = true;
            }
        }

        void workerPS_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            PSLoaded = true;
        }

        void workerPS_DoWork(object sender, DoWorkEventArgs e)
        {
            #region Psalms

            // Rows with "g" or "h" in PS are excluded here and matched by no other worker, so they
            // appear in no list.
            var queryPS = from t in XDOC.Descendants("Psalms")
                          where !t.Element("PS").Value.ToLower().Contains("l")
                          && !t.Element("PS").Value.ToLower().Contains("s")
                          && !t.Element("PS").Value.ToLower().Contains("g")
                          && !t.Element("PS").Value.ToLower().Contains("h")
                          select new { t };

            foreach (var parent in queryPS)
            {
                XElement ex = parent.t;
                PS_listpsvm.Add(GetviewModelItem(ex));
            }
             
            PSLoaded = true;
            #endregion



        }

        /// <summary>
        /// Copies child elements field by field; a missing or unparsable element gives "" for text
        /// fields and -1 for the two integer fields.
        /// </summary>
        private PSDBViewModel GetviewModelItem(XElement ex)
        {
            PSDBViewModel psvm=new PSDBViewModel();
                
            psvm.ID = GetValueAsIntFromElement(ex, "ID");
            psvm.PS = GetValueAsStringFromElement(ex, "PS");
            psvm.PSDisplay = GetValueAsStringFromElement(ex, "PSDisplay");
            psvm.OldDisplay = GetValueAsStringFromElement(ex, "OldDisplay");
            psvm.OuNommer = GetValueAsStringFromElement(ex, "OuNommer");
            psvm.Favourite = GetValueAsStringFromElement(ex, "Favourite");
            psvm.Wysie = GetValueAsStringFromElement(ex, "Wysie");
            psvm.Woorde = GetValueAsStringFromElement(ex, "Woorde");
            psvm.ALternatiewe = GetValueAsStringFromElement(ex, "Alternatiewe");
            psvm.Aantal_verse = GetValueAsIntFromElement(ex, "Aantal_verse");
            psvm.HaLwe_verS = GetValueAsStringFromElement(ex, "Halwe_vers");
            psvm.Diskant = GetValueAsStringFromElement(ex, "Diskant");
            psvm.Keer_vers = GetValueAsStringFromElement(ex, "Keer_vers");
            psvm.JvdH = GetValueAsStringFromElement(ex, "JvdH");
            psvm.Huisorrel = GetValueAsStringFromElement(ex, "Huisorrel");
            psvm.Huisorrela = GetValueAsStringFromElement(ex, "Huisorrela");
            psvm.Huisorrelb = GetValueAsStringFromElement(ex, "Huisorrelb");
            psvm.Huisorrelc = GetValueAsStringFromElement(ex, "Huisorrelc");
            psvm.Kerkorrel = GetValueAsStringFromElement(ex, "Kerkorrel");
            psvm.Kerkorrela = GetValueAsStringFromElement(ex, "Kerkorrela");
            psvm.Kerkorrelb = GetValueAsStringFromElement(ex, "Kerkorrelb");
            psvm.Kerkorrelc = GetValueAsStringFromElement(ex, "Kerkorrelc");
            psvm.BM = GetValueAsStringFromElement(ex, "BM");
            psvm.BMa = GetValueAsStringFromElement(ex, "BMa");
            return psvm;
        }

        /// <summary>
        /// Upper-cases the element value and replaces the first letter code found, checked in order
        /// L, S, G, H: "S12" becomes "Skrifberyming 12". A value without those letters gets a
        /// "Skrifberyming " prefix for OuNommer and "Psalm " otherwise; a missing element gives "".
        /// </summary>
        private string GetDiaplyElement(XElement ex,string ElementName)
        {

            string display = "";
            try
            {
            display = ex.Element(ElementName).Value.ToUpper();
            //Calculate text to display
            if (display.Contains("L"))
            {
                display = display.Replace("L", "LiedBoek " );
            }

            else if (display.Contains("S"))
            {
                display = display.Replace("S", "Skrifberyming " );
            }

            else if (display.Contains("G"))
            {
                display = display.Replace("G", "Gesang " );
            }

            else if (display.Contains("H"))
            {
                display = display.Replace("H", "Hallaluia " );
            }

            else if (ElementName=="OuNommer")
            {
                display = "Skrifberyming " + display;
            }

            else
            {
                display = "Psalm " + display;
            }
            }
            catch  { }

            return display;
        }

        /// <summary>
        /// Returns -1 when the element is missing or its text is not an integer, so -1 cannot be
        /// told apart from a stored -1.
        /// </summary>
        private int GetValueAsIntFromElement(XElement ex, string ElementName)
        {
            int iret = -1;
            try
            {
                iret = int.Parse ( ex.Element(ElementName).Value);
            }
            catch { }

            return iret;
        }

        /// <summary>
        /// A missing element yields "" rather than null, which the R-line loop above relies on to
        /// stop.
        /// </summary>
        private string GetValueAsStringFromElement(XElement ex, string ElementName)
        {
            string ret = "";
            try
            {
                ret = ex.Element(ElementName).Value;
            }
            catch { }

            return ret;
        }

        #endregion
        #endregion

        #region "Private Functions"
        /// <summary>
        /// Shared by the three row workers, which run at the same time and only query it.
        /// </summary>
        public XDocument XDOC
        {
            get { return xdoc; }
            set { xdoc = value; }
        }


        public bool PSLoaded
        {
            get { return  psBoekLoaded; }
            set { psBoekLoaded = value; }
        }

        public bool SBLoaded
        {
            get { return ssBoekLoaded; }
            set { ssBoekLoaded = value; }
        }
        /// <summary>
        /// Reads favorites.txt from the current working directory, one "key@value" per line. Only
        /// the text after the first "@" up to the next one is kept. A line without "@" is skipped
        /// and a repeated key keeps its last value; a missing file loads nothing.
        /// </summary>
        private void loadfavorites()
        {
            try
            {
                string currentDirectory = System.IO.Directory.GetCurrentDirectory();
                using (System.IO.StreamReader myFile =
                    new System.IO.StreamReader(currentDirectory + @"\favorites.txt"))
                {
                    string myString;

                    while ((myString = myFile.ReadLine()) != null)
                    {
                        string[] mItem = myString.Split('@');
                        if (mItem.Length > 1)
                            favorites[mItem[0]] = mItem[1];
                    }
                    myFile.Close();
                }
            }
            catch (Exception) { }

        }

        /// <summary>
        /// Inserts or overwrites the entry, then rewrites the whole file from the dictionary.
        /// </summary>
        public void updatefavorite(string key, string value)
        {

            if (favorites.ContainsKey(key))
            {
                favorites[key] = value;
            }

            else
            {
                favorites.Add(key, value);
            }

            SaveDicToFav();
        }
        /// <summary>
        /// Writes to favorites.txt in the current working directory at call time; unlike loading,
        /// any I/O exception here reaches the caller of updatefavorite.
        /// </summary>
        private void SaveDicToFav()
        {
            string currentDirectory = System.IO.Directory.GetCurrentDirectory();

            string path = currentDirectory + @"\favorites.txt";
            // Empties the file first; the writer below then writes one "key@value" line per entry,
            // in dictionary order.
            System.IO.File.WriteAllText(path, string.Empty);



            using (System.IO.StreamWriter outputFile = new System.IO.StreamWriter(path))
            {
                foreach (KeyValuePair<string, string> kp in favorites)
                {
                    outputFile.WriteLine(kp.Key + "@" + kp.Value);
                }

            }


        }
        /// <summary>
        /// Picks the list by the key's first letter and matches PS case-insensitively, returning
        /// null when nothing matches; an empty key throws at the first index.
        /// </summary>
        public PSDBViewModel GetDataRow(string melodieKey)
        {
            PSDBViewModel psD;


            if (melodieKey[0].ToString().ToLower() == "l")
            {
                psD = LB_listpsvm.FirstOrDefault(m => m.PS.ToLower() == melodieKey.ToLower());
            }
            else if(melodieKey[0].ToString().ToLower()=="s")
            {
                string mk = melodieKey.ToLower();
                // A trailing a, b or c is dropped, so "S12b" looks up "s12" and matches a row
                // whose PS is "S12".
                if (mk[mk.Length - 1] == 'a' || mk[mk.Length - 1] == 'b' || mk[mk.Length - 1] == 'c')
                    melodieKey = mk.Remove(mk.Length - 1);

                psD = SB_listpsvm.FirstOrDefault(m => m.PS.ToLower() == melodieKey.ToLower());
                 
            }
            else
            {
                // For psalm keys the last character is tested; if it is a, b or c, every
                // occurrence of that letter is removed, so "23a" looks up "23".
                char mk = melodieKey.ToLower()[melodieKey.Length - 1];
                if (mk == 'a' || mk == 'b' || mk == 'c')
                {

                    melodieKey = melodieKey.Replace(mk.ToString(), "");
                }

                psD = PS_listpsvm.FirstOrDefault(m => m.PS.ToLower() == melodieKey.ToLower());
            }

            return psD;
        }


        /// <summary>
        /// Returns "" for an absent key instead of throwing.
        /// </summary>
        public string getFavorate(string key)
        {
            string ret = "";

            if (favorites.ContainsKey(key))
            {
                ret = favorites[key];
            }

            return ret;
        }

        public bool WoordeLoaded_PSB
        {
            get { return woordePSbLoaded; }
            set { woordePSbLoaded = value; }
        }

        public bool WoordeLoaded_LB
        {
            get { return woordeLBLoaded; }
            set { woordeLBLoaded = value; }
        }

        /// <summary>
        /// Set both at the end of workerlb_DoWork and in its completed handler.
        /// </summary>
        public bool LBLoaded
        {
            get { return _LBLoaded; }
            set { _LBLoaded = value; }
        }

        /// <summary>
        /// Set by Read before the resources are chosen; it selects the demo or full data and
        /// whether the "l" lyrics are loaded.
        /// </summary>
        public SSVersions MyVersion { get; set; }
        #endregion

    }
}
