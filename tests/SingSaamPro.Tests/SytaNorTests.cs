/*
 * Checks SytaNor's helpers on fresh folders: ssGetter lists saved services, extra music and a
 * song's alternatives; ssSetter decrypts and joins recordings; ssEventLog appends to its error
 * file. The last test changes the working directory, so the class shares that collection.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using SytaNor;
using Xunit;

namespace SingSaamPro.Tests
{
    [Collection("Working directory")]
    public class SytaNorTests
    {
        [Fact]
        public void Getter_ListsSavedServicesAndExtraMusic()
        {
            string dir = TestDirs.New();
            // Only the .xml file counts as a saved service, and its key loses the extension;
            // notas.txt is ignored.
            Directory.CreateDirectory(Path.Combine(dir, "singsaamDB", "SavedLit"));
            File.WriteAllText(Path.Combine(dir, "singsaamDB", "SavedLit", "Sondag.xml"), "<Diens />");
            File.WriteAllText(Path.Combine(dir, "singsaamDB", "SavedLit", "notas.txt"), "");
            string music = Path.Combine(dir, "singsaamDB", "LoadedMusic", "Koraal (03.25)");
            Directory.CreateDirectory(music);
            File.WriteAllText(Path.Combine(music, "Koraal Music.mp3"), "");
            // Every dot in a music folder's name becomes a colon in the key, including dots in the
            // title, so "J.S. Bach (02.10)" is listed as "J:S: Bach (02:10)".
            string dotted = Path.Combine(dir, "singsaamDB", "LoadedMusic", "J.S. Bach (02.10)");
            Directory.CreateDirectory(dotted);
            File.WriteAllText(Path.Combine(dotted, "J.S. Bach Music.mp3"), "");

            Assert.Equal(new[] { "Sondag" }, ssGetter.getSavedLit(dir).Keys);
            Assert.Equal(new[] { "J:S: Bach (02:10)", "Koraal (03:25)" }, ssGetter.get_extra_Music(dir).Keys);
            // The existence check takes the colon form back and finds the dotted folder. An
            // unknown title gives false.
            Assert.True(ssGetter.CheckFileExist_ExtraLoaded("Koraal (03:25)", dir));
            Assert.True(ssGetter.CheckFileExist_ExtraLoaded("J:S: Bach (02:10)", dir));
            Assert.False(ssGetter.CheckFileExist_ExtraLoaded("Ander (01:00)", dir));
        }

        [Fact]
        public void GetAlternatiewe_NamesTheSongAndItsAlternativesByCollection()
        {
            string dir = TestDirs.New();
            Directory.CreateDirectory(Path.Combine(dir, "singsaamDB"));
            // Alt lists alternatives separated by a comma or a space, each a letter and a number:
            // s for Skrifberyming, l for Liedboek, h for Hallelujah. The song's own name comes
            // first.
            File.WriteAllText(Path.Combine(dir, "singsaamDB", "psdb.xml"),
                "<psdb><info><weergawe>1</weergawe></info>" +
                "<Psalm><Ps>23</Ps><Naam>Psalm 23</Naam><Alt>s12, l4 h2</Alt></Psalm>" +
                "<Psalm><Ps>1</Ps><Naam>Psalm 1</Naam></Psalm></psdb>");

            var alt = ssGetter.GetAlternatiewe("23", dir);

            Assert.Equal(new[] { "Psalm 23", "Skrifberyming 12", "Liedboek 4", "Hallelujah 2" }, alt.Values);
            Assert.Equal(new[] { "Psalm 1" }, ssGetter.GetAlternatiewe("1", dir).Values);
        }

        [Fact]
        public void Setter_DecryptsOneFile_AndJoinsAListInOrder()
        {
            string dir = TestDirs.New();
            string a = Encrypt(dir, "23i.mp3", "inleiding-", "Wagwoord");
            string b = Encrypt(dir, "23v.mp3", "vers-", "Wagwoord");
            string c = Encrypt(dir, "23s.mp3", "slot", "Wagwoord");

            string single = ssSetter.createTmpSingle(dir, b, "Wagwoord");
            // The list a, b, b, c shows that a repeated file is decrypted again and that the order
            // is kept.
            string joined = ssSetter.createTmpList(dir, new List<string> { a, b, b, c }, "Wagwoord");

            Assert.Equal("vers-", File.ReadAllText(single));
            Assert.Equal("inleiding-vers-vers-slot", File.ReadAllText(joined));
            // Backslashes become slashes so the path still compares with Path.Combine's result
            // where the backslash is not a separator.
            Assert.StartsWith(Path.Combine(dir, "singsaamDB", "Bin.{645FF040-5081-101B-9F08-00AA002F954E}"), Path.GetFullPath(joined.Replace('\\', '/')));
        }

        [Fact]
        public void EventLog_AppendsAnUnhandledExceptionToErrorsTxtInTheWorkingDirectory()
        {
            string old = Directory.GetCurrentDirectory();
            string dir = TestDirs.New();
            // The ErrorLogs folder is created first; logerror writes under the working directory,
            // which the finally block restores.
            Directory.CreateDirectory(Path.Combine(dir, "singsaamDB", "ErrorLogs"));
            Directory.SetCurrentDirectory(dir);
            try
            {
                ssEventLog.logerror(new System.UnhandledExceptionEventArgs(new System.Exception("eerste fout"), false));
                ssEventLog.logerror(new System.UnhandledExceptionEventArgs(new System.Exception("tweede fout"), true));
            }
            finally
            {
                Directory.SetCurrentDirectory(old);
            }

            string log = File.ReadAllText(Path.Combine(dir, "singsaamDB", "ErrorLogs", "Errors.txt"));
            Assert.Contains("eerste fout", log);
            // The second entry follows the first, so the log is appended to, not overwritten.
            Assert.True(log.IndexOf("eerste fout") < log.IndexOf("tweede fout"));
        }

        /// <summary>Rijndael with the password's UTF-16 bytes as key and IV, as ssSetter reads it.</summary>
        static string Encrypt(string dir, string name, string text, string password)
        {
            // The same bytes serve as key and IV. "Wagwoord" is 8 UTF-16 chars, or 16 bytes, which
            // gives a 128-bit key and a 16-byte IV matching Rijndael's default block.
            byte[] key = new UnicodeEncoding().GetBytes(password);
            string path = Path.Combine(dir, name);
            using (var output = new FileStream(path, FileMode.Create))
            using (var cs = new CryptoStream(output, new RijndaelManaged().CreateEncryptor(key, key), CryptoStreamMode.Write))
            {
                // Disposing the CryptoStream writes the final padded block before the file closes.
                byte[] data = Encoding.UTF8.GetBytes(text);
                cs.Write(data, 0, data.Length);
            }
            return path;
        }
    }
}
