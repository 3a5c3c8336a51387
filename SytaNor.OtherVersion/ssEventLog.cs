/*
 * Reports an error by showing its message in a box and appending a timestamped entry to Errors.txt
 * in singsaamDB\ErrorLogs under a base folder. Each overload builds its own entry text and path.
 * The overloads taking a directory fall back to the process working directory when it is null; the
 * others always use it. The two event-argument overloads skip the up-front box and show one only
 * if writing the log fails; the other four swallow every logging failure. AppendAllText creates
 * Errors.txt but not the ErrorLogs folder, so when that folder is missing the entry is lost
 * without notice.
 */
using System;
using System.IO;
using System.Windows;

namespace SytaNor
{
    public static class ssEventLog
    {
        /// <summary>
        /// Entry layout is a local-culture timestamp, the stack trace and the message, followed by
        /// four line breaks in total, so entries from this overload are separated by three blank
        /// lines.
        /// </summary>
        public static void logerror(Exception ex, string CurrentDirectory)
        {
            try
            {
                // MessageBox.Show is modal, so the entry is written only after the user closes the
                // box.
                MessageBox.Show(ex.Message);

                string fileName = "Errors.txt";
              
                if (CurrentDirectory == null)
                {
                    CurrentDirectory = Directory.GetCurrentDirectory();
                }
                string txt = DateTime.Now.ToString() + Environment.NewLine + ex.StackTrace + Environment.NewLine + ex.Message + Environment.NewLine + Environment.NewLine + Environment.NewLine;
                // The DirectoryInfo is used only for its ToString, which gives back the joined
                // path; the folder is neither checked nor created here.
                DirectoryInfo dirsInfo = new DirectoryInfo(CurrentDirectory + "\\singsaamDB\\" + "ErrorLogs");

                File.AppendAllText(dirsInfo + "\\" + fileName, txt + Environment.NewLine);
                
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Takes the stack trace and message as separate strings for callers that have no Exception
        /// object; its entries end with two blank lines rather than three.
        /// </summary>
        public static void logerror(string StackTrace, string Message,string CurrentDirectory)
        {
            try
            {
                
                MessageBox.Show(Message);
                if (CurrentDirectory == null)
                {
                    CurrentDirectory = Directory.GetCurrentDirectory();
                }

                string fileName ="Errors.txt";
                string txt = DateTime.Now.ToString() + Environment.NewLine +StackTrace+Environment.NewLine + Message + Environment.NewLine +Environment.NewLine;
                DirectoryInfo dirsInfo = new DirectoryInfo(CurrentDirectory + "\\singsaamDB\\" + "ErrorLogs");

                File.AppendAllText(dirsInfo + "\\" + fileName, txt + Environment.NewLine);
                
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Always logs under the process working directory, which depends on where the process was
        /// started.
        /// </summary>
        public static void logerror(Exception ex)
        {
            try
            {
                
                MessageBox.Show(ex.Message);
                string fileName = "Errors.txt";
                string CurrentDirectory = Directory.GetCurrentDirectory();
                string txt = DateTime.Now.ToString() + Environment.NewLine + ex.StackTrace + Environment.NewLine + ex.Message + Environment.NewLine + Environment.NewLine;

                DirectoryInfo dirsInfo = new DirectoryInfo(CurrentDirectory + "\\singsaamDB\\" + "ErrorLogs");

                File.AppendAllText(dirsInfo + "\\" + fileName, txt + Environment.NewLine);

                
            }
            catch (Exception ) 
            {
            }
        }

        /// <summary>
        /// Records the media source URI and the exception message but no stack trace. A null source
        /// throws inside the try after the box has already been shown, so nothing is written.
        /// </summary>
        public static void logerror(Exception exception, Uri source, string CurrentDirectory)
        {
            try
            {
                
                MessageBox.Show(exception.Message);
                if (CurrentDirectory == null)
                {
                    CurrentDirectory = Directory.GetCurrentDirectory();
                }

                string fileName = "Errors.txt";
                string txt = DateTime.Now.ToString() + " Midia element error  source: " + source.ToString()+ Environment.NewLine + " exception  "+exception.Message + Environment.NewLine + Environment.NewLine;

                DirectoryInfo dirsInfo = new DirectoryInfo(CurrentDirectory + "\\singsaamDB\\" + "ErrorLogs");

                File.AppendAllText(dirsInfo + "\\" + fileName, txt + Environment.NewLine);


                
            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// No box is shown on success. If writing fails, the box shows that failure's message
        /// instead of the original error.
        /// </summary>
        public static void logerror(System.Threading.ThreadExceptionEventArgs e)
        {
            try
            {
                
                Exception ex= e.Exception;
                
                string fileName = "Errors.txt";
                string CurrentDirectory = Directory.GetCurrentDirectory();
                string txt = DateTime.Now.ToString() + Environment.NewLine + ex.StackTrace + Environment.NewLine + ex.Message + Environment.NewLine + Environment.NewLine + Environment.NewLine;

                DirectoryInfo dirsInfo = new DirectoryInfo(CurrentDirectory + "\\singsaamDB\\" + "ErrorLogs");

                File.AppendAllText(dirsInfo + "\\" + fileName, txt + Environment.NewLine);

               
            }
            catch (Exception cex)
            {
                MessageBox.Show(cex.Message);
               
            }
        }

        public static void logerror(UnhandledExceptionEventArgs e)
        {
            try
            {
                

                // ExceptionObject is typed as object. For an Exception its ToString already
                // includes the type, message and stack trace, so no separate fields are added.
                string exceptionText = e.ExceptionObject.ToString();
                
                string fileName = "Errors.txt";
                string CurrentDirectory = Directory.GetCurrentDirectory();
                string txt = DateTime.Now.ToString() + Environment.NewLine + exceptionText + Environment.NewLine + Environment.NewLine + Environment.NewLine;

                DirectoryInfo dirsInfo = new DirectoryInfo(CurrentDirectory + "\\singsaamDB\\" + "ErrorLogs");

                File.AppendAllText(dirsInfo + "\\" + fileName, txt + Environment.NewLine);


                
            }
            catch (Exception cex)
            {
                MessageBox.Show(cex.Message);
              
            }
        }

	}
}
