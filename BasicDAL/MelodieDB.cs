/*
 * Loads a music catalogue and a lyrics catalogue from embedded XML resources, choosing the demo or
 * full resources by package, and builds lookup collections from them. The constructor calls Read,
 * which parses both documents on the calling thread and then starts background workers. Each
 * worker fills one collection and raises one loaded flag, and Read blocks in a sleep loop until
 * every flag is set. The catalogue's Psalms elements are split by the letters in their PS value
 * into the PS, SB and LB lists, while the lyrics become PS_Woorde. Afterwards GetDataRow looks up
 * entries by key, and the favorites dictionary is read from and written back to favorites.txt in
 * the current directory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace BasicDAL
{
    /// <summary>
    /// Only Plus and Plus_Demo load the LB list, names containing Demo select the demo resources,
    /// and only Plus reads BM and BMa.
    /// </summary>
    public enum Versions
    {
        V2,
        V2_Demo,
        Plus,
        Plus_Demo
    }

    public class MelodieDB
    {
        /// <summary>
        /// Read runs before the constructor returns, so creating an instance blocks the caller
        /// until every loading worker has finished.
        /// </summary>
        public MelodieDB(Versions Package)
        {
            this.Package = Package;
            Read();
        }      

        /// <summary>
        /// Holds entries whose PS value contains none of l, s, g or h, in catalogue order;
        /// SB_listpsvm and LB_listpsvm hold the entries containing s and l respectively.
        /// </summary>
        public List<PSDBViewModel> PS_listpsvm { get; set; }
        public List<PSDBViewModel> SB_listpsvm { get; set; }
        public List<PSDBViewModel> LB_listpsvm { get; set; }
        /// <summary>
        /// Holds the same entries as SB_listpsvm, ordered by OuNommer parsed as an integer; it
        /// stays empty if any OuNommer does not parse.
        /// </summary>
        public List<PSDBViewModel> SB_old_listpsvm { get; set; }

        public XDocument XDOCWoorde { get; set; }
        /// <summary>
        /// Keys and values from favorites.txt; it is filled on the SB worker thread and written
        /// back to the file on each updatefavorite call.
        /// </summary>
        public Dictionary<string, string> favorites { get; set; }
        /// <summary>
        /// Lyrics lines keyed by PSNO, with a one-digit part after ':' padded to two digits, so
        /// "23:5" is stored as "23:05".
        /// </summary>
        public Dictionary<string, List<string>> PS_Woorde { get; set; }


        /// <summary>
        /// Can be called again to reload, because it replaces every collection and clears the flags
        /// before starting new workers.
        /// </summary>
        public void Read()
        {
            favorites = new Dictionary<string, string>();
            PS_listpsvm = new List<PSDBViewModel>();
            SB_listpsvm = new List<PSDBViewModel>();
            SB_old_listpsvm = new List<PSDBViewModel>();
            LB_listpsvm = new List<PSDBViewModel>();
            PS_Woorde = new Dictionary<string, List<string>>();
            // The flags are cleared before any worker starts, so the wait loop below cannot see a
            // true value left over from an earlier load.
            PSLoaded = SBLoaded = WoordeLoaded = false;

            string catalogue;
            // CurrentVerion is set before the workers start because GetviewModelItem reads it on
            // their threads to decide whether to load BM and BMa.
            CurrentVerion = this.Package;
            // Package.ToString() gives the enum name, so V2_Demo and Plus_Demo select the demo
            // resources.
            if (this.Package.ToString().Contains("Demo"))
            {
                catalogue = BasicDAL.Properties.Resources.SSMus_Demo;
            }
            else
            {
                catalogue = BasicDAL.Properties.Resources.SSMus;
            }

            // XDOC must be parsed before the workers start because the LB, SB and PS workers query
            // it.
            XDOC = XDocument.Parse(catalogue);

            string woorde;

            if (this.Package.ToString().Contains("Demo"))
            {
                woorde = BasicDAL.Properties.Resources.SWoorde_Demo;
            }
            else
            {
                woorde = BasicDAL.Properties.Resources.SWoorde;
            }
           
            XDOCWoorde = XDocument.Parse(woorde);


            System.ComponentModel.BackgroundWorker workerThreadWoorde = new System.ComponentModel.BackgroundWorker();
            workerThreadWoorde.DoWork += new System.ComponentModel.DoWorkEventHandler(workerWoorde_DoWork);
            workerThreadWoorde.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.workerWoorde_RunWorkerCompleted);
            workerThreadWoorde.RunWorkerAsync();


            System.ComponentModel.BackgroundWorker workerThreadPS = new System.ComponentModel.BackgroundWorker();
            workerThreadPS.DoWork += new System.ComponentModel.DoWorkEventHandler(workerPS_DoWork);
            workerThreadPS.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.workerPS_RunWorkerCompleted);
            workerThreadPS.RunWorkerAsync();


            System.ComponentModel.BackgroundWorker workerThreadSB = new System.ComponentModel.BackgroundWorker();
            workerThreadSB.DoWork += new System.ComponentModel.DoWorkEventHandler(workerSB_DoWork);
            workerThreadSB.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.workerSB_RunWorkerCompleted);
            workerThreadSB.RunWorkerAsync();

            // LBLoaded is set to true in advance for the V2 packages, which start no LB worker, so
            // the wait loop does not block on it.
            LBLoaded = true;
            if (this.Package != Versions.V2 && this.Package != Versions.V2_Demo)
            {
                LBLoaded = false;
                System.ComponentModel.BackgroundWorker workerThreadLB = new System.ComponentModel.BackgroundWorker();
                workerThreadLB.DoWork += new System.ComponentModel.DoWorkEventHandler(workerlb_DoWork);
                workerThreadLB.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.workerlb_RunWorkerCompleted);
                workerThreadLB.RunWorkerAsync();
            }


            // Waits until each worker has raised its flag. The DoWork methods set their own flags,
            // also when they fail, because the completed handlers may be posted to this same
            // waiting thread.
            while (!this.SBLoaded || !this.PSLoaded || !WoordeLoaded || !LBLoaded)
            { System.Threading.Thread.Sleep(1); }
        }

        /// <summary>
        /// Setting the flag again does no harm, because the wait loop only checks for true.
        /// </summary>
        private void workerlb_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            LBLoaded = true;
        }

        private void workerlb_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // ToLower makes the match case-insensitive, so a PS of "L12" or "l12" lands here;
                // an element with no PS child throws here and ends the loop.
                var ps = from t in XDOC.Descendants("Psalms")
                         where t.Element("PS").Value.ToLower().Contains("l")
                         select new { t };

                foreach (var it in ps)
                {
                    var ex = it.t;
                    this.LB_listpsvm.Add(GetviewModelItem(ex));

                }
            }
            finally
            {
                LBLoaded = true;
            }
        }

        private void workerWoorde_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.WoordeLoaded = true;
        }

        private void workerWoorde_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                var ps = from t in XDOCWoorde.Descendants("SWoorde")
                         select new { t };

                foreach (var it in ps)
                {
                    var ex = it.t;
                    GetviewModelWoordeItem(ex);

                }
            }
            finally
            {
                this.WoordeLoaded = true;
            }
        }

        /// <summary>
        /// Reads PSNO and the Field2, Field3, … children of one SWoorde element into PS_Woorde;
        /// Field1 is never read.
        /// </summary>
        private void GetviewModelWoordeItem(XElement ex)
        {
            List<string> lstString= new List<string>();

            string num = GetValueAsStringFromElement(ex, "PSNO");

            // The remainder includes the ':' itself, so a length of 2 means one digit follows it:
            // "23:5" gives ":5" and is padded to "23:05", while "23:12" is kept. A PSNO without
            // ':' makes Substring(-1) throw, which ends the worker's loop.
            string sRemainder = num.Substring(num.IndexOf(":"));
            if (sRemainder.Length == 2)
            {
                num = num.Insert(num.IndexOf(":") + 1, "0");
            }


            bool loopfield=true;
            int i = 2;
            // Collects consecutive FieldN values up to the first missing or empty one, since
            // GetValueAsStringFromElement returns "" for a missing element; if Field3 is absent,
            // Field4 and later are not read.
            while (loopfield)
            {
                string fld = "Field" + i.ToString();
                try
                {
                    string val = GetValueAsStringFromElement(ex,fld );
                    if (val == "")
                    {
                        loopfield = false;
                    }
                    else
                    {
                        lstString.Add(val);
                        i++;
                    }
                }
                catch
                {
                    loopfield = false;
                    
                }

               
                
            }
            // Add throws on a repeated key, including when "23:5" and "23:05" both appear, and the
            // throw stops the remaining SWoorde elements from being read.
            this.PS_Woorde.Add(num, lstString);
        }

        private void workerSB_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.SBLoaded = true;
        }

        private void workerSB_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                var ps = from t in XDOC.Descendants("Psalms")
                         where t.Element("PS").Value.ToLower().Contains("s")
                         select new { t };

                foreach (var it in ps)
                {
                    var ex = it.t;
                    this.SB_listpsvm.Add(GetviewModelItem(ex));

                }



                // ToList forces the sort at this point; a missing or non-numeric OuNommer makes
                // int.Parse throw, which also skips loadfavorites and leaves favorites empty.
                this.SB_old_listpsvm  = SB_listpsvm.OrderBy(x => int.Parse( x.OuNommer)).ToList<PSDBViewModel>();
            
                // Favorites load on this worker, so they are in place before SBLoaded is set and
                // Read returns.
                loadfavorites();
            }
            finally
            {
                this.SBLoaded = true;
            }
        }

        private void workerPS_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.PSLoaded = true;
        }

        private void workerPS_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // Entries marked g or h match none of the three worker queries and end up in no
                // list.
                var ps = from t in XDOC.Descendants("Psalms")
                         where !t.Element("PS").Value.ToLower().Contains("l") &&
                              !t.Element("PS").Value.ToLower().Contains("s") &&
                              !t.Element("PS").Value.ToLower().Contains("g") &&
                              !t.Element("PS").Value.ToLower().Contains("h")
                         select new { t };

                foreach (var it in ps)
                {
                    var ex = it.t;
                    this.PS_listpsvm.Add(GetviewModelItem(ex));

                }
            }
            finally
            {
                this.PSLoaded = true;
            }
        }


        /// <summary>
        /// Copies the child elements of one Psalms element into a new view model; a missing child
        /// gives "" for strings and -1 for ints instead of an exception.
        /// </summary>
        private PSDBViewModel GetviewModelItem(XElement ex)
        {
            PSDBViewModel psvm = new PSDBViewModel();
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
            // Only the full Plus package reads BM and BMa; Plus_Demo and both V2 packages get
            // empty strings.
            if (CurrentVerion == Versions.Plus)
            {
                psvm.BM = GetValueAsStringFromElement(ex, "BM");
                psvm.BMa = GetValueAsStringFromElement(ex, "BMa");
            }
            else
            {
                psvm.BM = "";
                psvm.BMa = "";
            }

            return psvm;
        }

        /// <summary>
        /// Builds a display label from the upper-cased value. The first of L, S, G or H found
        /// selects a prefix, and every occurrence of that letter is replaced, so "s12" gives
        /// "Skrifberyming 12". A value with none of these letters gets "Skrifberyming " for
        /// OuNommer and "Psalm " otherwise, so "23" as PS gives "Psalm 23". A missing element
        /// returns "".
        /// </summary>
        private string GetDiaplyElement(XElement ex, string ElementName)
        {
            string ret = "";
            try
            {
                ret = ex.Element(ElementName).Value.ToUpper();
                if (ret.Contains("L"))
                {
                    ret = ret.Replace("L", "LiedBoek ");
                }
                else if (ret.Contains("S"))

                {
                    ret = ret.Replace("S", "Skrifberyming ");

                }
                else if (ret.Contains("G"))
                {
                    ret = ret.Replace("G", "Gesang ");

                }
                else if (ret.Contains("H"))
                {
                    ret = ret.Replace("H", "Hallaluia ");

                }
                else
                {
                    if (ElementName == "OuNommer")
                    {

                        ret = "Skrifberyming " + ret;
                    }
                    else
                    {

                        ret = "Psalm " + ret;
                    }
                }
            }
            catch
            { }

            return ret;
        }

        /// <summary>
        /// Returns -1 when the element is missing or its text is not an integer, so that case
        /// cannot be told apart from a stored -1.
        /// </summary>
        private int GetValueAsIntFromElement(XElement ex, string ElementName)
        {
            int ret = -1;
            try
            {
                ret = int.Parse(ex.Element(ElementName).Value);
            }
            catch
            { }

            return ret;
        }

        /// <summary>
        /// Returns "" for a missing element, because reading Value on the null Element result
        /// throws inside the try.
        /// </summary>
        private string GetValueAsStringFromElement(XElement ex, string ElementName)
        {
            string ret = "";
            try
            {
                ret = ex.Element(ElementName).Value;
            }
            catch
            { }

            return ret;
        }


        /// <summary>
        /// The parsed catalogue whose Psalms elements the LB, SB and PS workers read.
        /// </summary>
        public XDocument XDOC { get; set; }
        
        public bool PSLoaded { get; set; }
        
        public bool SBLoaded { get; set; }
        
  

        /// <summary>
        /// Reads favorites.txt from the current working directory, one key@value per line. Only the
        /// first two '@' parts are used, so "a@b@c" gives key "a" and value "b". A line without '@'
        /// is skipped and a repeated key keeps its last value; a missing file loads nothing.
        /// </summary>
        private void loadfavorites()
        {
          
            try
            {
                string curDir = Directory.GetCurrentDirectory();

                // The path is built the same way as in SaveDicToFav, so both methods use the same
                // file.
                using (StreamReader file = new StreamReader(curDir + "\\favorites.txt"))
                {
                    string line;

                    while ((line = file.ReadLine()) != null)
                    {
                        string[] parts = line.Split('@');
                        if (parts.Length > 1)
                            favorites[parts[0]] = parts[1];

                    }

                    file.Close();
                }

            }
            catch (Exception)
            {
                
            }
            

            
        }


        /// <summary>
        /// Adds or overwrites the key, then rewrites the whole file. A value containing '@' is
        /// written as is but reloads only up to its first '@', so "x@y" comes back as "x".
        /// </summary>
        public void updatefavorite (string key, string value)
        {
            if (favorites.ContainsKey(key))
            {
                favorites[key] = value;
            }
            else
            {
                favorites.Add( key, value);
            }

            SaveDicToFav();
            
        }
     
        /// <summary>
        /// Writes one key@value line per entry in the dictionary's enumeration order; unlike
        /// loadfavorites it has no catch, so a write failure reaches the caller of updatefavorite.
        /// </summary>
        private void SaveDicToFav()
        {
            string curDir = Directory.GetCurrentDirectory();

            string filePath = curDir + "\\favorites.txt";
            //Clear the file
            File.WriteAllText(filePath, string.Empty);

            using (StreamWriter file = new StreamWriter(filePath))
            {
                foreach (KeyValuePair<string, string> keyValuePair in favorites)
                {
                    file.WriteLine(keyValuePair.Key + "@" + keyValuePair.Value);
                }
            }
        }
   
        /// <summary>
        /// Chooses the list by the key's first letter, ignoring case, and returns the first entry
        /// whose PS equals the key ignoring case, or null if none matches. An empty key throws at
        /// melodieKey[0], and for V2 packages LB_listpsvm is empty, so l keys return null.
        /// </summary>
        public PSDBViewModel GetDataRow(string melodieKey)
        {
            PSDBViewModel ret;
            if (melodieKey[0].ToString().ToLower() == "l")
            {
                ret = LB_listpsvm.FirstOrDefault(m => m.PS.ToLower() == melodieKey.ToLower());
            }

            else if (melodieKey[0].ToString().ToLower() == "s")
            {
                string s = melodieKey.ToLower();
                // One trailing a, b or c is dropped before the lookup, so "S12b" searches for
                // "s12".
                if (s[s.Length - 1] == 'a' || s[s.Length - 1] == 'b' || s[s.Length - 1] == 'c')
                {
                    melodieKey = s.Remove(s.Length - 1);
                }
                ret = SB_listpsvm.FirstOrDefault(m => m.PS.ToLower() == melodieKey.ToLower());
            }
            else
            {
                char ch = melodieKey.ToLower()[melodieKey.Length - 1];
                if (ch == 'a' || ch == 'b' || ch == 'c')
                {
                    // Replace removes every occurrence of the lower-case letter, not only the last
                    // one, so "23a" becomes "23".
                    melodieKey = melodieKey.Replace(ch.ToString(), "");
                }

                ret = PS_listpsvm.FirstOrDefault(m => m.PS.ToLower() == melodieKey.ToLower());
            }

           
            return ret;
        }


        /// <summary>
        /// Returns "" when the key has no saved favorite.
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


        public bool WoordeLoaded { get; set; }

        /// <summary>
        /// This is the requested package; Read copies it to CurrentVerion, which GetviewModelItem
        /// checks.
        /// </summary>
        public Versions Package { get; set; }

        public bool LBLoaded { get; set; }

        public Versions CurrentVerion { get; set; }
    }
}
