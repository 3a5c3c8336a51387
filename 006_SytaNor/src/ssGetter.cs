using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace SytaNor
{
    public static class ssGetter
    {
        /// <summary>
        /// Keys are folder names with every '.' shown as ':'; values are full paths, ordered by
        /// full path. CheckFileExist_ExtraLoaded maps ':' back to '.'.
        /// </summary>
        public static Dictionary<string, string> get_extra_Music(string CurrentDirectory)
        {
            string path = CurrentDirectory;
            Dictionary<string, string> dic = new Dictionary<string, string>();
            DirectoryInfo p = new DirectoryInfo(path + "\\singsaamDB\\LoadedMusic");
            foreach (var d in p.GetDirectories().OrderBy(o => o.FullName))
            {
                dic.Add(d.Name.Replace(".", ":"), d.FullName);
            }
            return dic;
        }

        /// <summary>
        /// Key is the file name with every occurrence of the extension text and all '(' ')' '.'
        /// removed, e.g. "Ps (1).mp3" → "Ps 1". Of names that reduce to the same key the last is kept.
        /// </summary>
        public static Dictionary<string, string> get_files_In_dirctory(string dic, string extention)
        {
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            DirectoryInfo d = new DirectoryInfo(dic);

            FileInfo[] Files = d.GetFiles("*."+extention);
            foreach (FileInfo F in Files)
            {
                string key = F.Name.Replace(F.Extension, "");
                key = key.Replace("(", "");
                key = key.Replace(")", "");
                key = key.Replace(".", "");
                string value = F.FullName;
                value = value.Replace("(", "");
                value = value.Replace(")", "");
                value = value.Replace(".", "");

                _dic[key] = F.FullName;
            }
            return _dic;
        }

        /// <summary>
        /// Returns each line as read, empty lines included; an empty file gives an empty list.
        /// </summary>
        public static List<string> getAvalibleList(string filename)
        {
            List<string> L1 = new List<string>();
            StreamReader SR1 = new StreamReader(filename);


            var continues = true;
            while (continues)
            {
                string line= SR1.ReadLine();
 

                if (line == null)
                {
                    continues = false;
                }
                else
                {
                    L1.Add(line);
                }
            }
            SR1.Close();
            return L1;
        }

        /// <summary>
        /// Looks in table 1 of psdb.xml for the row whose Ps equals SelectedVers, and reads column
        /// 2 as its alternatives. Quotes are doubled for the Select filter. No matching row makes
        /// [0] throw.
        /// </summary>
        public static Dictionary<string, string> GetAlternatiewe(string SelectedVers,string CurrentDirectory)
        {
            string path = CurrentDirectory;
            Dictionary<string, string> dic = new Dictionary<string, string>();
            System.Data.DataSet pMEdb1 = new System.Data.DataSet();
            pMEdb1.ReadXml(path + "\\singsaamDB\\psdb.xml");
            System.Data.DataTable pMESbox1 = new System.Data.DataTable();
            pMESbox1 = pMEdb1.Tables[1];
            System.Data.DataRow[] pMERows1 = pMESbox1.Select("Ps" + "='" + (SelectedVers == null ? null : SelectedVers.Replace("'", "''")) + "'");
            System.Data.DataRow pMErw1 = pMERows1[0];

            List<string> List = new List<string>();

            string value = pMErw1.ItemArray[2] as string;

          if (value != null)
            {
                // Commas are dropped before splitting on spaces, e.g. "12s, 34l" → "12s", "34l".
                value = value.Replace(",", "");
                List = value.Split(' ').ToList();
            }
          // The selected verse goes first, so it is listed ahead of its alternatives.
          List.Insert(0, SelectedVers);
          foreach (var item in List)
          {
              string key = item;
              string Verse_title = "";
              // Letters are tested in the order s, l, h; an item with none gets the Psalm prefix.
              // Only the letter is replaced, e.g. "5l" → "5Liedboek ".
              if (item.Contains('s'))
              {
                  Verse_title = item.Replace("s", "Skrifberyming ");
              }
              else if (item.Contains('l'))
              {
                  Verse_title = item.Replace("l", "Liedboek ");
              }
              else if (item.Contains('h'))
              {
                  Verse_title = item.Replace("h", "Hallelujah ");
              }
              else
              {
                  Verse_title = item.Insert(0, "Psalm ");

              }
              // An item whose title is already present is skipped. This also stops a repeated item
              // from throwing on Add.
              if (!dic.Values.Contains(Verse_title))
              {
                  dic.Add(key, Verse_title);
              }
          }

          return dic;
        }

        public static Dictionary<string, string> getSavedLit(string CurrentDirectory)
        {
            string path = CurrentDirectory;
            Dictionary<string, string> savedlit = new Dictionary<string, string>();
            DirectoryInfo p = new DirectoryInfo(path + "\\singsaamDB\\" + "SavedLit");
            // Oldest first by creation time. Two files whose names differ only by extension give
            // the same key and make Add throw.
            var files = p.GetFiles().OrderBy(d => d.CreationTime);
            foreach (FileInfo file in files)
            {
                if (!(file.Name == "desktop.ini"))
                {
                    savedlit.Add(file.Name.Replace(file.Extension, ""), file.FullName);
                }

            }
            return savedlit;
        }

        public static void DeleteLit(string value)
        {
            File.Delete(value);
        }

        public static string getdemoLitURL(string url, string opname,string CurrentDirectory,string password)
        {
            string SourthPath = "";
            string CurrentDir = CurrentDirectory;
            SourthPath = CurrentDir + "\\singsaamDB\\" + opname + "\\" + url + "v.mp3";
            string TmpPath = ssSetter.createTmpSingle(CurrentDirectory, SourthPath,password);
            return TmpPath;
        }

        /// <summary>
        /// Key is the file name without its last extension, with parentheses turned into spaces,
        /// e.g. "C:\a\Song (1).mp3" → "Song  1 ". A path with no '.' makes Remove throw.
        /// </summary>
        public static Dictionary<string, string> get_files_In_dirctory(string[] fbd)
        {
            Dictionary<string, string> _d = new Dictionary<string, string>();

            foreach (var d in fbd)
            {

                string key = d.Remove(d.LastIndexOf("."));
                key = key.Remove(0, (key.LastIndexOf("\\") + 1));
                key = key.Replace('(', ' ');
                key = key.Replace(')', ' ');
                _d.Add(key, d);
            }
            return _d;
        }

        public static bool CheckFileExist(string folder,string file,string CurrentDirectory)
        {
            string CurrentDir = CurrentDirectory;
            string Path = CurrentDir + "\\singsaamDB\\" + folder + "\\" + file;
            bool value = System.IO.File.Exists(Path);
            return value;
        }

        /// <summary>
        /// The path is relative to CurrentDirectory itself, not to singsaamDB.
        /// </summary>
        public static bool CheckFileExist(string file, string CurrentDirectory)
        {
            string CurrentDir = CurrentDirectory;
            string Path = CurrentDir + "\\" + file;
            bool value = System.IO.File.Exists(Path);
            return value;
        }

        /// <summary>
        /// The folder comes from id with ':' mapped to '.'. The file is the text before the space
        /// that precedes '(' plus " Music.mp3", e.g. "Ps 12 (x)" → "Ps 12 Music.mp3". An id without
        /// '(' makes Substring throw.
        /// </summary>
        public static bool CheckFileExist_ExtraLoaded(string id,string CurrentDirectory)
        {
            string CurrentDir = CurrentDirectory;
            string enid = id.Replace(":", ".");
            string extraEXID = enid.Remove(enid.LastIndexOf("("))+"Music.mp3";
            string Path = CurrentDir + "\\singsaamDB\\LoadedMusic\\" + enid + "\\" + extraEXID ;
                
                
            bool value = System.IO.File.Exists(Path);
            return value;
        }

    }
}
