/*
 * Manages a hidden temporary folder under singsaamDB whose name carries a braced GUID suffix: it
 * decrypts encrypted mp3 files into that folder and clears it out. Decryption uses Rijndael with a
 * key taken from the UTF-16 bytes of a password, and the same array also serves as the IV.
 * createTmpSingle writes one decrypted file. createTmpList decrypts several files into memory and
 * writes their bytes back to back as one file, and ClearAllTmp deletes the files left in the
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;
using System.Security.Cryptography;
using System.ComponentModel;

namespace SytaNor
{
    public class ssSetter
    {
        /// <summary>
        /// Ensures the folder exists, then deletes each top-level file in it. A file that cannot be
        /// deleted, such as one still held open, is skipped so the rest still go; any other failure
        /// is logged and shown through ssEventLog.
        /// </summary>
        public static void ClearAllTmp(string CurrentDirectory)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(CurrentDirectory + @"\singsaamDB\Bin.{645FF040-5081-101B-9F08-00AA002F954E}");
                if (!System.IO.Directory.Exists(CurrentDirectory + @"\singsaamDB\Bin.{645FF040-5081-101B-9F08-00AA002F954E}\"))
                    System.IO.Directory.CreateDirectory(CurrentDirectory + @"\singsaamDB\Bin.{645FF040-5081-101B-9F08-00AA002F954E}\");

                FileInfo[] files = di.GetFiles();

                for (int i = 0; i < files.Count(); i++)
                {
                    FileInfo file = files[i];
                    try
                    {
                        File.Delete(file.FullName);
                    }
                    catch (Exception ex) { }
                  
                }

            }
            catch (Exception ex)
            {
                ssEventLog.logerror(ex,CurrentDirectory);

            }

        }


        /// <summary>
        /// Handler for BackgroundWorker DoWork. e.Argument must be a FileInfo[]; each file is
        /// deleted with every error ignored, so a wrong argument type simply ends the work without
        /// effect.
        /// </summary>
        private static void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                FileInfo[] files = (FileInfo[])e.Argument;
                for (int i = 0; i < files.Count(); i++)
                {
                    FileInfo file = files[i];
                    try
                    {
                        File.Delete(file.FullName);
                    }
                    catch (Exception ex)
                    { }

                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Decrypts inputFile into the hidden folder under a random eight-character name drawn from
        /// A–Z and 0–9 (36^8 possible names) and returns its path. The name is not checked against
        /// existing files, and File.WriteAllBytes replaces any file of the same name.
        /// </summary>
        public static string createTmpSingle(string CurrentDirectory, string inputFile, string password)
        {
            string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            var random = new Random();
            string name = new string(Enumerable.Repeat(chars, 8).Select(s => s[random.Next(s.Length)]).ToArray());

            if (!System.IO.Directory.Exists(CurrentDirectory + @"\singsaamDB\Bin.{645FF040-5081-101B-9F08-00AA002F954E}\"))
                System.IO.Directory.CreateDirectory(CurrentDirectory + @"\singsaamDB\Bin.{645FF040-5081-101B-9F08-00AA002F954E}\");

            DirectoryInfo di = new DirectoryInfo(CurrentDirectory + @"\singsaamDB\Bin.{645FF040-5081-101B-9F08-00AA002F954E}\");
            // The |= operator adds Hidden while keeping the folder's other attributes.
            di.Attributes |= FileAttributes.Hidden;


            string outputFile = CurrentDirectory + @"\singsaamDB\Bin.{645FF040-5081-101B-9F08-00AA002F954E}\" + name + ".mp3";

            DecryptFile(inputFile, outputFile, password);
            return outputFile;
        }

        /// <summary>
        /// Decrypts each input in list order and writes the plaintext bytes back to back into one
        /// .mp3, returning its path. A name is generated on every pass but only the last one is
        /// used; with an empty list no bytes are collected and WriteAllBytes throws.
        /// </summary>
        public static string createTmpList(string CurrentDirectory, List<string> inputFiles, string password)
        {

            string outputFile = "";
            List<List<byte>> fullList = new List<List<byte>>();
            foreach (string inputFile in inputFiles)
            {
                string name = getnewFileName();

                SetTempFolder(CurrentDirectory);

                outputFile = CurrentDirectory + @"\singsaamDB\Bin.{645FF040-5081-101B-9F08-00AA002F954E}\" + name + ".mp3";
                fullList.Add(DecryptFiletoBytes(inputFile, password));


            }
            byte[] mergedFile = null;
            foreach (List<byte> fileBytes in fullList)
            {

                if (mergedFile != null)
                {
                    byte[] a = mergedFile, b = fileBytes.ToArray();
                    byte[] c = new byte[a.Length + b.Length];
                    // Each pass copies the bytes merged so far, then the next file's bytes.
                    // Merging 3 bytes with 2 gives a 5-byte array with the new bytes at indices 3
                    // and 4.
                    for (int i = 0; i < c.Length; i++)
                        c[i] = i < a.Length ? a[i] : b[i - a.Length];
                    mergedFile = c;
                }
                else

                {
                    mergedFile = fileBytes.ToArray();
                }
            }
            
            // The merged file is not marked Hidden, unlike the output of createTmpSingle; only its
            // folder is hidden.
            File.WriteAllBytes(outputFile, mergedFile);
            return outputFile;
        }

        /// <summary>
        /// Decrypts the same way as DecryptFile but keeps the plaintext in memory. Any failure is
        /// rethrown as a plain Exception that carries only the original message.
        /// </summary>
        private static List<byte> DecryptFiletoBytes(string inputFile, string password)
        {

            try
            {
                UnicodeEncoding UE = new UnicodeEncoding();
                // UnicodeEncoding gives two bytes per character with no byte order mark, and this
                // array is both key and IV. Rijndael's default 16-byte block needs a 16-byte IV,
                // so the password must be exactly 8 characters long.
                byte[] key = UE.GetBytes(password);


                using (FileStream fsCrypt = new FileStream(inputFile, FileMode.Open))
                {
                    RijndaelManaged RMCrypto = new RijndaelManaged();

                    CryptoStream cs = new CryptoStream(fsCrypt, RMCrypto.CreateDecryptor(key, key), CryptoStreamMode.Read);

                    List<byte> fileBytes = new List<byte>();

                    int data;
                    // Reading byte by byte until ReadByte returns -1 consumes the stream to its
                    // end, which is where the padding of the last block is checked and removed.
                    while ((data = cs.ReadByte()) != -1)
                    {
                        fileBytes.Add((byte)data);
                    }

                    cs.Close();
                    fsCrypt.Close();
                    return fileBytes;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }



        }

        /// <summary>
        /// Returns eight characters drawn from A–Z and 0–9, the same scheme createTmpSingle uses
        /// for its file names.
        /// </summary>
        private static string getnewFileName()
        {

            string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            var random = new Random();
            return new string(Enumerable.Repeat(chars, 8).Select(s => s[random.Next(s.Length)]).ToArray());
        }

        /// <summary>
        /// Creates the temporary folder when it is missing and adds the Hidden attribute to it.
        /// createTmpList runs this before building its output path in that folder.
        /// </summary>
        private static void SetTempFolder(string CurrentDirectory)
        {
            if (!System.IO.Directory.Exists(CurrentDirectory + @"\singsaamDB\Bin.{645FF040-5081-101B-9F08-00AA002F954E}\"))
                System.IO.Directory.CreateDirectory(CurrentDirectory + @"\singsaamDB\Bin.{645FF040-5081-101B-9F08-00AA002F954E}\");

            DirectoryInfo di = new DirectoryInfo(CurrentDirectory + @"\singsaamDB\Bin.{645FF040-5081-101B-9F08-00AA002F954E}\");
            di.Attributes |= FileAttributes.Hidden;
        }

        /// <summary>
        /// Decrypts inputFile into outputFile, then sets the output's attributes to Hidden alone,
        /// replacing any others. A password of the wrong length or corrupt input throws to the
        /// caller, since there is no catch here.
        /// </summary>
        private static void DecryptFile(string inputFile, string outputFile, string password)
        {
            UnicodeEncoding UE = new UnicodeEncoding();
            byte[] key = UE.GetBytes(password);


            using (FileStream fsCrypt = new FileStream(inputFile, FileMode.Open))
            {
                RijndaelManaged RMCrypto = new RijndaelManaged();

                CryptoStream cs = new CryptoStream(fsCrypt, RMCrypto.CreateDecryptor(key, key), CryptoStreamMode.Read);


                List<byte> fileBytes = new List<byte>();

                int data;
                while ((data = cs.ReadByte()) != -1)
                {
                    fileBytes.Add((byte)data);
                }

                File.WriteAllBytes(outputFile, fileBytes.ToArray());

                cs.Close();
                fsCrypt.Close();
            }
            System.IO.File.SetAttributes(outputFile, FileAttributes.Hidden);

        }
    }
}
