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
        public static Dictionary<string, string> get_extra_Music(string CurrentDirectory)
        {

            string path = CurrentDirectory;
            Dictionary<string, string> songpath = new Dictionary<string, string>();
            DirectoryInfo di = new DirectoryInfo(path + @"\singsaamDB\LoadedMusic");

            foreach (var f in di.GetDirectories().OrderBy(o => o.FullName))
            {
                songpath.Add(f.Name.Replace(".", ":"), f.FullName);
            }
            return songpath;

        }

        public static Dictionary<string, string> get_files_In_dirctory(string dic, string extention)
        {

            Dictionary<string, string> songpath = new Dictionary<string, string>();
            string path = dic;
            DirectoryInfo di = new DirectoryInfo(path);

            FileInfo[] fbd = di.GetFiles("*." + extention);

            foreach (var f in fbd)
            {

                string x = f.Name.Replace(f.Extension, "");

                x = x.Replace("(", "");
                x = x.Replace(")", "");
                x = x.Replace(".", "");

                string fullname = f.FullName;
                fullname = fullname.Replace("(", "");
                fullname = fullname.Replace(")", "");
                fullname = fullname.Replace(".", "");

                songpath[x] = f.FullName;
            }

            return songpath;
        }

        public static List<string> getAvalibleList(string filename)
        {
            List<string> Avalible = new List<string>();
            StreamReader f = new System.IO.StreamReader(filename);
            bool flag = true;
            while (flag)
            {
                string line = f.ReadLine();
                if (line == null)
                {

                    flag = false;
                }
                else
                    Avalible.Add(line);
            }
            f.Close();
            return Avalible;
        }

        public static Dictionary<string, string> GetAlternatiewe(string SelectedVers, string CurrentDirectory)
        {
            string path= CurrentDirectory;
            Dictionary<string, string> PsListValue = new Dictionary<string, string>();
            DataSet ps = new DataSet();

            ps.ReadXml(path + @"\singsaamDB\psdb.xml");

            DataTable dt = new DataTable();

            dt = ps.Tables[1];

            DataRow[] r = dt.Select("Ps='" + SelectedVers.Replace("'", "''") + "'");

            DataRow selected = r[0];


            List<string> altlist = new List<string>();


            string temp = selected.ItemArray[2] as string;
            if (temp != null)
            {
                temp = temp.Replace(",", "");
                altlist = temp.Split(' ').ToList();
            }
            altlist.Insert(0, SelectedVers);


            foreach (string al in altlist)
            {
                string key = al;
                string valu = "";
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


                if (!PsListValue.Values.Contains(valu))
                {

                    PsListValue.Add(key, valu);
                }

            }

            return PsListValue;
        }

        public static Dictionary<string, string> getSavedLit(string CurrentDirectory)
        {
            string path= CurrentDirectory;

            Dictionary<string, string> songpath = new Dictionary<string, string>();

            DirectoryInfo di = new DirectoryInfo(path + @"\singsaamDB\SavedLit");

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



            string filepath = "";
            string path= CurrentDirectory;

            filepath = path + @"\singsaamDB\" + opname + @"\" + url + "v.mp3";
            string tmp = ssSetter.createTmpSingle(CurrentDirectory, filepath, password);

            return tmp;
        }




        public static Dictionary<string, string> get_files_In_dirctory(string[] fbd)
        {
            Dictionary<string, string> da = new Dictionary<string, string>();

            foreach (string f in fbd)
            {
                string x = f.Remove(f.LastIndexOf("."));
                x = x.Remove(0, x.LastIndexOf(@"\")+1);
                x = x.Replace('(', ' ');
                x = x.Replace(')', ' ');

                da.Add(x, f);
            }
            return da;
        }

        public static bool CheckFileExist(string folder, string file, string CurrentDirectory)
        {
            string path= CurrentDirectory;

            string FilePath = path + @"\singsaamDB\" + folder + @"\" + file;

            bool isExists = System.IO.File.Exists(FilePath);
            return isExists;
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
            string path = CurrentDirectory;

            string s = id.Replace(":", @".");
            string mid = s.Remove(s.LastIndexOf("(")) + @"Music.mp3";
            string FilePath = path + @"\singsaamDB\LoadedMusic\" + s + @"\" + mid;

            bool isExists = System.IO.File.Exists(FilePath);
            return isExists;

        }

        public static System.Windows.Visibility CheckBegeleiding(string CurrentDirectory, string Group, string Key)
        {

            string FilePath = CurrentDirectory + @"\singsaamDB\Begeleiding\" + Group + @"\" + Key + @"v.mp3";
            bool isExists = System.IO.File.Exists(FilePath);
            if (isExists)
                return Visibility.Visible;
            else
                return Visibility.Collapsed;
        }
    }
}
