/*
 * Manages decrypted temporary copies of encrypted media in a hidden Bin folder under singsaamDB.
 * createTmpSingle decrypts one file into that folder, createTmpList decrypts several and joins
 * their bytes into one file, and ClearAllTmp empties it. Both creators give their output a random
 * eight-character name and make sure the folder exists and is hidden before writing. Decryption
 * derives both the key and the IV from the password and holds the whole plaintext in memory before
 * writing it out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;

namespace SytaNor
{
    public class ssSetter
    {
        /// <summary>
        /// Deletes each file in the temp folder. A file that cannot be deleted is reported through
        /// ssEventLog, which also shows a message box, and the loop moves on. If the folder does
        /// not exist, GetFiles throws and the outer catch ends the call quietly.
        /// </summary>
        public static void ClearAllTmp(string CurrentDirectory)
        {
            try
            {
                DirectoryInfo Folder = new DirectoryInfo(CurrentDirectory + "\\singsaamDB\\Bin.{645FF040-5081-101B-9F08-00AA002F954E}");
                 FileInfo[] FileList = Folder.GetFiles();

                 for (int x = 0; x < FileList.Count(); x++)
                 {
                     FileInfo file = FileList[x];
                     try
                     {
                         File.Delete(file.FullName);

                     }
                     catch (Exception exx)
                     {
                         ssEventLog.logerror(exx, CurrentDirectory);
                     }

                 }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The signature matches a BackgroundWorker DoWork handler. e.Argument must be a FileInfo
        /// array, and files that fail to delete are skipped without notice.
        /// </summary>
        static void bgw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                FileInfo[] FileList = (FileInfo[])e.Argument;

                for (int x = 0; x < FileList.Count(); x++)
                {
                    FileInfo file = FileList[x];
                    try
                    {
                        File.Delete(file.FullName);

                    }
                    catch (Exception)
                    {

                    }

                }
            }
            catch (Exception) { }
        }

        public static string createTmpSingle(string CurrentDirectory,string inputFile,string password)
        {

            
            string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            var random = new Random();
            // Eight picks from 36 characters give about 2.8 trillion names. A file that already
            // has the chosen name is overwritten by the write.
            var name = new string(Enumerable.Repeat(chars, 8).Select(s => s[random.Next(s.Length)]).ToArray());

            if (!System.IO.Directory.Exists(CurrentDirectory + "\\singsaamDB\\Bin.{645FF040-5081-101B-9F08-00AA002F954E}\\"))
                System.IO.Directory.CreateDirectory(CurrentDirectory + "\\singsaamDB\\Bin.{645FF040-5081-101B-9F08-00AA002F954E}\\");

            DirectoryInfo di = new DirectoryInfo(CurrentDirectory + "\\singsaamDB\\Bin.{645FF040-5081-101B-9F08-00AA002F954E}\\");
            // The |= adds Hidden while keeping the folder's other attributes.
            di.Attributes |= FileAttributes.Hidden;



            string outputFile = CurrentDirectory + "\\singsaamDB\\Bin.{645FF040-5081-101B-9F08-00AA002F954E}\\" + name + ".mp3";
            // Decryption errors propagate to the caller, and the output file appears only after
            // the whole input has been decrypted.
            DecryptFile(inputFile, outputFile,password);
            return outputFile;
        }

        /// <summary>
        /// Each file is decrypted fully into memory in list order, and the bytes are joined into
        /// one .mp3 named from the last generated name. An empty list leaves mergedFile null, so the
        /// write throws.
        /// </summary>
        public static string createTmpList(string CurrentDirectory, List<string> inputFiles,string password= "CHANGEME")
        {
            var outputFile = "";
            List<List<byte>> ListOfBytes = new List<List<byte>>();
            foreach (string filepath in inputFiles)
            {

                var fileName = getnewFileName();
                SetTempFolder(CurrentDirectory);
                outputFile = CurrentDirectory + "\\singsaamDB\\Bin.{645FF040-5081-101B-9F08-00AA002F954E}\\" + fileName + ".mp3";
                ListOfBytes.Add(DecryptFiletoBytes(filepath,password));
            }


            byte[] mergedFile = null;
            foreach (List<byte> fileBytes in ListOfBytes)
            {

                if (mergedFile != null)
                {
                    var f = mergedFile;
                    var s = fileBytes.ToArray();
                    var joinedArray = new byte[f.Length + s.Length];



                    // Copies the earlier merge and then the new bytes. With 3 merged bytes and 2
                    // new ones, indexes 0 to 2 come from f and 3 to 4 from s[0] and s[1]. Each
                    // step recopies everything merged so far.
                    for (int i = 0; i < joinedArray.Length; ++i)
                    {
                        joinedArray[i] = i < f.Length ? f[i] : s[i - f.Length];
                    }

                    mergedFile = joinedArray;
                }
                else
                {
                    mergedFile = fileBytes.ToArray();
                }

            }
            File.WriteAllBytes(outputFile, mergedFile);
            return outputFile;


        }

        private static List<byte> DecryptFiletoBytes(string inputFile, string password)
        {
            try
            {
                UnicodeEncoding UE = new UnicodeEncoding();
                // UnicodeEncoding gives two bytes per character, and the same bytes serve as both
                // key and IV. Rijndael's default 128-bit block needs a 16-byte IV, so only an
                // eight-character password passes CreateDecryptor.
                byte[] key = UE.GetBytes(password);

                using (FileStream fsCrypt = new FileStream(inputFile, FileMode.Open))
                {
                    RijndaelManaged RMCrypto = new RijndaelManaged();

                    // The decryptor uses the default mode and padding, CBC with PKCS7, so a wrong
                    // password usually fails at the last block with a CryptographicException.
                    CryptoStream cs = new CryptoStream(fsCrypt,
                         RMCrypto.CreateDecryptor(key, key),
                         CryptoStreamMode.Read);


                    List<byte> Bytearry = new List<byte>();
                    int data;
                    // Reads one byte at a time until ReadByte returns -1 at the end of the
                    // decrypted stream.
                    while ((data = cs.ReadByte()) != -1)
                    {
                        Bytearry.Add((byte)data);
                    }

                    cs.Close();
                    fsCrypt.Close();
                    return Bytearry;
                }
            }
            catch (Exception z)
            {
                // Rethrows as a plain Exception that carries only the original message, so callers
                // cannot see the original exception type or stack trace.
                throw new Exception(z.Message);
            }
        }

        /// <summary>
        /// Uses the same alphabet and length as the name built inline in createTmpSingle.
        /// </summary>
        private static string getnewFileName()
        {
            string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            var random = new Random();
            return new string(Enumerable.Repeat(chars, 8).Select(s => s[random.Next(s.Length)]).ToArray());
        }

        /// <summary>
        /// Creates the temp folder when it is missing and marks it hidden. Calling it again leaves
        /// an existing folder and its contents in place.
        /// </summary>
        private static void SetTempFolder(string CurrentDirectory)
        {
            if (!System.IO.Directory.Exists(CurrentDirectory + "\\singsaamDB\\Bin.{645FF040-5081-101B-9F08-00AA002F954E}\\"))
                System.IO.Directory.CreateDirectory(CurrentDirectory + "\\singsaamDB\\Bin.{645FF040-5081-101B-9F08-00AA002F954E}\\");

            DirectoryInfo di = new DirectoryInfo(CurrentDirectory + "\\singsaamDB\\Bin.{645FF040-5081-101B-9F08-00AA002F954E}\\");
            di.Attributes |= FileAttributes.Hidden;
        }


        // decrypts an encrypted media file
        private static void DecryptFile(string inputFile, string outputFile,string password)
        {


            UnicodeEncoding UE = new UnicodeEncoding();
            byte[] key = UE.GetBytes(password);

            using (FileStream fsCrypt = new FileStream(inputFile, FileMode.Open))
            {
                RijndaelManaged RMCrypto = new RijndaelManaged();

                CryptoStream cs = new CryptoStream(fsCrypt,
                     RMCrypto.CreateDecryptor(key, key),
                     CryptoStreamMode.Read);


                List<byte> Bytearry = new List<byte>();
                int data;
                while ((data = cs.ReadByte()) != -1)
                {
                    Bytearry.Add((byte)data);
                }
                // The plaintext is written only after the whole stream has been read, and the file
                // is then marked hidden like its folder.
                File.WriteAllBytes(outputFile, Bytearry.ToArray());
                cs.Close();
                fsCrypt.Close();
            }
            System.IO.File.SetAttributes(outputFile, FileAttributes.Hidden);
        }


    }
}
