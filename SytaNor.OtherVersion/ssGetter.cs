/*
 * Looks up content under a base folder's singsaamDB tree. It lists loaded music folders, saved
 * lists and files as name-to-path dictionaries, reads alternative verse numbers from psdb.xml, and
 * checks whether files exist. get_extra_Music and CheckFileExist_ExtraLoaded encode folder names
 * in opposite directions: '.' becomes ':' in display keys and is turned back for paths.
 * getdemoLitURL hands an encrypted track to ssSetter.createTmpSingle and returns the path of the
 * decrypted temporary copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace SytaNor
{
    public static class ssGetter
    {
        public static Dictionary<string, string> get_extra_Music(string CurrentDirectory)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            DirectoryInfo di = new DirectoryInfo(CurrentDirectory + "\\singsaamDB\\LoadedMusic");
            // Subfolders share one parent, so sorting by full path orders them by name. A '.' in a
            // name shows as ':' in the key, e.g. folder '1.2 (x)' gives key '1:2 (x)'.
            foreach (var d in di.GetDirectories().OrderBy(o => o.FullName))
            {
                dic.Add(d.Name.Replace(".", ":"), d.FullName);
            }
            return dic;
        }

        /// <summary>
        /// Key is the file name with every occurrence of the extension text and all '(' ')' '.'
        /// removed, e.g. "Ps (1).mp3" → "Ps 1". Of names that reduce to the same key the last is kept.
        /// </summary>
        public static Dictionary<string, string> get_files_In_dirctory(string directory, string extention)
        {
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            DirectoryInfo d = new DirectoryInfo(directory);

            // extention is given without the dot, e.g. 'mp3' gives the pattern '*.mp3'.
            FileInfo[] Files = d.GetFiles("*."+extention);
            foreach (FileInfo F in Files)
            {
                string key = F.Name.Replace(F.Extension, "");
                key = key.Replace("(", "");
                key = key.Replace(")", "");
                key = key.Replace(".", "");

                _dic[key] = F.FullName;
            }
            return _dic;
        }

        /// <summary>
        /// Returns the file's lines in order, and an empty file gives an empty list. ReadLine
        /// returns null only at the end of the stream, which is what stops the loop.
        /// </summary>
        public static List<string> getAvalibleList(string filename)
        {
            List<string> lines = new List<string>();
            StreamReader reader = new StreamReader(filename);


            var continues = true;
            while (continues)
            {
                string line= reader.ReadLine();
 

                if (line == null)
                {
                    continues = false;
                }
                else
                {
                    lines.Add(line);
                }
            }
            reader.Close();
            return lines;
        }

        /// <summary>
        /// Builds a map from each key to its display title for the selected verse and its
        /// alternatives, which are read from the second table of psdb.xml.
        /// </summary>
        public static Dictionary<string, string> GetAlternatiewe(string SelectedVers,string CurrentDirectory)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            System.Data.DataSet psdb = new System.Data.DataSet();
            psdb.ReadXml(CurrentDirectory + "\\singsaamDB\\psdb.xml");
            System.Data.DataTable table = psdb.Tables[1];
            // Single quotes are doubled so the value forms a valid string literal in the DataTable
            // filter. If no row has that Ps value, rows[0] throws.
            System.Data.DataRow[] rows = table.Select("Ps" + "='" + (SelectedVers == null ? null : SelectedVers.Replace("'", "''")) + "'");
            System.Data.DataRow row = rows[0];

            List<string> altlist = new List<string>();

            // The third column holds the alternatives. A DBNull or other non-string value gives
            // null, which leaves only the selected verse.
            string value = row.ItemArray[2] as string;

          if (value != null)
            {
                // Commas are dropped and the text is split on single spaces, so '12, 15' yields
                // '12' and '15'; doubled spaces would yield empty items.
                value = value.Replace(",", "");
                altlist = value.Split(' ').ToList();
            }
          altlist.Insert(0, SelectedVers);
          foreach (var item in altlist)
          {
              string key = item;
              string Verse_title = "";
              // Letters are tested in the order s, l, h, and every occurrence of the first one
              // found is replaced, so 's12' becomes 'Skrifberyming 12'. An item with none of these
              // letters is treated as a psalm, so '23' becomes 'Psalm 23'.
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
              // Equal keys always produce equal titles, so skipping repeated titles also keeps Add
              // from meeting a repeated key. The selected verse, inserted first, wins.
              if (!dic.Values.Contains(Verse_title))
              {
                  dic.Add(key, Verse_title);
              }
          }

          return dic;
        }

        public static Dictionary<string, string> getSavedLit(string CurrentDirectory)
        {
            Dictionary<string, string> savedlit = new Dictionary<string, string>();
            DirectoryInfo di = new DirectoryInfo(CurrentDirectory + "\\singsaamDB\\" + "SavedLit");
            // Sorting by creation time lists saved files oldest first. desktop.ini, a shell
            // settings file, is skipped. Two files whose names differ only by extension reduce to
            // the same key, and Add throws.
            var files = di.GetFiles().OrderBy(d => d.CreationTime);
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
            // Example: url '23' with opname 'X' reads singsaamDB\X\23v.mp3. The returned path
            // points to a decrypted copy in the hidden temp folder.
            string SourthPath = CurrentDirectory + "\\singsaamDB\\" + opname + "\\" + url + "v.mp3";
            return ssSetter.createTmpSingle(CurrentDirectory, SourthPath,password);
        }

        public static Dictionary<string, string> get_files_In_dirctory(string[] files)
        {
            Dictionary<string, string> _d = new Dictionary<string, string>();

            foreach (var f in files)
            {

                // The key is the file name without its directory or last extension, with
                // parentheses turned into spaces rather than removed as in the other overload:
                // 'C:\m\Ps (1).mp3' gives 'Ps  1 '. A path with no '.' makes Remove(-1) throw, and
                // a repeated key makes Add throw.
                string key = f.Remove(f.LastIndexOf("."));
                key = key.Remove(0, (key.LastIndexOf("\\") + 1));
                key = key.Replace('(', ' ');
                key = key.Replace(')', ' ');
                _d.Add(key, f);
            }
            return _d;
        }

        public static bool CheckFileExist(string folder,string file,string CurrentDirectory)
        {
            string Path = CurrentDirectory + "\\singsaamDB\\" + folder + "\\" + file;
            return System.IO.File.Exists(Path);
        }

        /// <summary>
        /// Unlike the three-argument form, this looks directly in CurrentDirectory, not under
        /// singsaamDB.
        /// </summary>
        public static bool CheckFileExist(string file, string CurrentDirectory)
        {
            string CurrentDir = CurrentDirectory;
            string Path = CurrentDir + "\\" + file;
            bool value = System.IO.File.Exists(Path);
            return value;
        }

        public static bool CheckFileExist_ExtraLoaded(string id,string CurrentDirectory)
        {
            string folder = id.Replace(":", ".");
            // Reverses the key encoding of get_extra_Music and takes the file name from the folder
            // name up to its last '(': id '1:2 (x)' checks LoadedMusic\1.2 (x)\1.2 Music.mp3. An
            // id without '(' makes Remove throw.
            string musicFile = folder.Remove(folder.LastIndexOf("("))+"Music.mp3";
            string Path = CurrentDirectory + "\\singsaamDB\\LoadedMusic\\" + folder + "\\" + musicFile ;
                
                
            return System.IO.File.Exists(Path);
        }

    }
}
