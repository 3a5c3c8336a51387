/*
 * Reads folder listings and an XML verse table from the singsaamDB tree under a base directory. It
 * turns them into name-to-path or key-to-label dictionaries and also offers existence checks that
 * return a bool or a WPF Visibility. LoadedMusic folder names are keyed with ':' in place of '.',
 * and CheckFileExist_ExtraLoaded turns such a key back into a folder and file path. getdemoLitURL
 * hands an encrypted file to ssSetter.createTmpSingle and returns the path of the decrypted
 * temporary copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using System.Windows;
using System.Windows.Input;
using System.Windows.Forms;
namespace SytaNor
{
    public static class ssGetter
    {
        /// <summary>
        /// Keys each subfolder of LoadedMusic by its name with every '.' turned into ':', and uses
        /// its full path as the value. Folders are sorted by full path before insertion; a folder
        /// "Song 1.2 (b)" becomes the key "Song 1:2 (b)".
        /// </summary>
        public static Dictionary<string, string> get_extra_Music(string CurrentDirectory)
        {

            Dictionary<string, string> songpath = new Dictionary<string, string>();
            DirectoryInfo di = new DirectoryInfo(CurrentDirectory + @"\singsaamDB\LoadedMusic");

            foreach (var f in di.GetDirectories().OrderBy(o => o.FullName))
            {
                songpath.Add(f.Name.Replace(".", ":"), f.FullName);
            }
            return songpath;

        }

        public static Dictionary<string, string> get_files_In_dirctory(string directory, string extention)
        {

            Dictionary<string, string> songpath = new Dictionary<string, string>();
            DirectoryInfo di = new DirectoryInfo(directory);

            FileInfo[] files = di.GetFiles("*." + extention);

            foreach (var f in files)
            {

                // Replace removes every occurrence of the extension text, not only the trailing
                // one, and the parentheses and dots are then stripped, so "Song (1).mp3" yields
                // the key "Song 1". Assigning through the indexer lets a later file with the same
                // cleaned name overwrite an earlier one instead of throwing.
                string name = f.Name.Replace(f.Extension, "");

                name = name.Replace("(", "");
                name = name.Replace(")", "");
                name = name.Replace(".", "");

                songpath[name] = f.FullName;
            }

            return songpath;
        }

        /// <summary>
        /// Returns every line of the text file in order, empty lines included. The StreamReader
        /// throws if the file cannot be opened.
        /// </summary>
        public static List<string> getAvalibleList(string filename)
        {
            List<string> Avalible = new List<string>();
            StreamReader reader = new System.IO.StreamReader(filename);
            bool reading = true;
            while (reading)
            {
                string line = reader.ReadLine();
                if (line == null)
                {

                    reading = false;
                }
                else
                    Avalible.Add(line);
            }
            reader.Close();
            return Avalible;
        }

        /// <summary>
        /// Builds display labels for a verse and its alternatives from the second table of
        /// psdb.xml. It looks up the row whose Ps column equals SelectedVers and reads the
        /// alternatives from that row's third column.
        /// </summary>
        public static Dictionary<string, string> GetAlternatiewe(string SelectedVers, string CurrentDirectory)
        {
            Dictionary<string, string> PsListValue = new Dictionary<string, string>();
            DataSet ps = new DataSet();

            ps.ReadXml(CurrentDirectory + @"\singsaamDB\psdb.xml");

            DataTable dt = ps.Tables[1];

            // Single quotes are doubled so the value stays one string literal inside the Select
            // filter expression. If no row matches, r[0] below throws.
            DataRow[] r = dt.Select("Ps='" + SelectedVers.Replace("'", "''") + "'");

            DataRow selected = r[0];


            List<string> altlist = new List<string>();


            string alternatives = selected.ItemArray[2] as string;
            if (alternatives != null)
            {
                // Commas are dropped and the rest is split on single spaces, so "s12, l5" becomes
                // ["s12", "l5"]. SelectedVers is then put in front of them.
                alternatives = alternatives.Replace(",", "");
                altlist = alternatives.Split(' ').ToList();
            }
            altlist.Insert(0, SelectedVers);


            foreach (string al in altlist)
            {
                string key = al;
                string valu = "";
                // The first letter test that matches wins, checked in the order s, l, h. With
                // SelectedVers "23", the list above maps to "Psalm 23", "Skrifberyming 12" and
                // "Liedboek 5".
                if (al.Contains('s'))
                {
                    valu = al.Replace("s", "Skrifberyming ");
                }
                else if (al.Contains('l'))
                {
                    valu = al.Replace("l", "Liedboek ");
                }
                else if (al.Contains('h'))
                {
                    valu = al.Replace("h", "Hallelujah ");
                }
                else

                    valu = al.Insert(0, "Psalm ");


                // An entry whose label is already present is skipped. Equal keys always give equal
                // labels, so this check also keeps Add from meeting a duplicate key.
                if (!PsListValue.Values.Contains(valu))
                {

                    PsListValue.Add(key, valu);
                }

            }

            return PsListValue;
        }

        /// <summary>
        /// Lists the .xml files of SavedLit, keyed by file name without extension. They are ordered
        /// oldest first by creation time before insertion.
        /// </summary>
        public static Dictionary<string, string> getSavedLit(string CurrentDirectory)
        {
            Dictionary<string, string> songpath = new Dictionary<string, string>();

            DirectoryInfo di = new DirectoryInfo(CurrentDirectory + @"\singsaamDB\SavedLit");

            var files = di.GetFiles("*.xml").OrderBy(d=> d.CreationTime);

            foreach (var f in files)
            {
                if (f.Name == "desktop.ini")
                    continue;
                else
                    songpath.Add(f.Name.Replace(f.Extension, ""), f.FullName);
            }
            return songpath;


        }


        public static void DeleteLit(string value)
        {
            System.IO.File.Delete(value);
        }

        public static string getdemoLitURL(string url, string opname, string CurrentDirectory, string password)
        {



            string filepath = CurrentDirectory + @"\singsaamDB\" + opname + @"\" + url + "v.mp3";

            return ssSetter.createTmpSingle(CurrentDirectory, filepath, password);
        }




        /// <summary>
        /// Keys each full path by the text between its last backslash and its last dot, with
        /// parentheses turned into spaces, so @"C:\a\Song (1).mp3" gives "Song  1 ". A path without
        /// a dot makes Remove throw, and Add throws on a repeated name.
        /// </summary>
        public static Dictionary<string, string> get_files_In_dirctory(string[] files)
        {
            Dictionary<string, string> songpath = new Dictionary<string, string>();

            foreach (string f in files)
            {
                string name = f.Remove(f.LastIndexOf("."));
                name = name.Remove(0, name.LastIndexOf(@"\")+1);
                name = name.Replace('(', ' ');
                name = name.Replace(')', ' ');

                songpath.Add(name, f);
            }
            return songpath;
        }

        public static bool CheckFileExist(string folder, string file, string CurrentDirectory)
        {
            string FilePath = CurrentDirectory + @"\singsaamDB\" + folder + @"\" + file;

            return System.IO.File.Exists(FilePath);
        }


        public static bool CheckFileExist(string file, string CurrentDirectory)
        {
            string path = CurrentDirectory;

            string FilePath = path + @"\" + file;

            bool isExists = System.IO.File.Exists(FilePath);
            return isExists;
        }

        public static bool CheckFileExist_ExtraLoaded(String id, string CurrentDirectory)
        {
            string folder = id.Replace(":", @".");
            // The file name is the folder name cut before its last "(" plus "Music.mp3", so key
            // "Song 1:2 (b)" checks LoadedMusic\Song 1.2 (b)\Song 1.2 Music.mp3. A name with no
            // "(" makes Remove throw.
            string musicFile = folder.Remove(folder.LastIndexOf("(")) + @"Music.mp3";
            string FilePath = CurrentDirectory + @"\singsaamDB\LoadedMusic\" + folder + @"\" + musicFile;

            return System.IO.File.Exists(FilePath);

        }

        /// <summary>
        /// The result follows whether the Key + "v.mp3" file exists in the Group folder under
        /// Begeleiding, the same naming getdemoLitURL decrypts from.
        /// </summary>
        public static System.Windows.Visibility CheckBegeleiding(string CurrentDirectory, string Group, string Key)
        {

            string FilePath = CurrentDirectory + @"\singsaamDB\Begeleiding\" + Group + @"\" + Key + @"v.mp3";
            if (System.IO.File.Exists(FilePath))
                return Visibility.Visible;
            else
                return Visibility.Collapsed;
        }
    }
}
