/*
 * Appends error reports to an Errors.txt file under the singsaamDB\ErrorLogs folder of a working
 * directory, with one logerror overload per kind of input: a caught exception, a raw stack trace
 * and message, an exception tied to a Uri, and the argument objects of thread and
 * unhandled-exception events. Each overload builds one text block that starts with the current
 * local time and continues with the exception's fields; inner exceptions go to PopulateInnerEx,
 * which recurses down the chain. Four overloads show the message in a MessageBox before writing.
 * The two event-argument overloads show a box only when writing the log itself fails.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Security.Cryptography;


namespace SytaNor
{
    public static class ssEventLog
    {
        /// <summary>
        /// Logs a caught exception under CurrentDirectory. A null directory falls back to the
        /// process working directory, so callers that hold no base path can pass null.
        /// </summary>
        public static void logerror(System.Exception ex, string CurrentDirectory)
        {
            try
            {
                // The box is shown before anything is written, so this modal dialog blocks the
                // thread until the user dismisses it, and only then is the log entry appended.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                string FileName = "Errors.txt";

                if (CurrentDirectory == null)
                {
                    CurrentDirectory = System.IO.Directory.GetCurrentDirectory();
                }

                String errorMsg;
                // The entry opens with the local time in the current culture's default format,
                // followed by one "Label:  value" line for each non-null field below.
                errorMsg = System.DateTime.Now.ToString() + Environment.NewLine;

                // The detail lines are built inside their own try. If reading a property fails,
                // the entry still keeps the timestamp plus that failure's message and is written
                // as usual.
                try
                {
                    {
                        if (ex.Message != null)
                            errorMsg = errorMsg + "Message:  " + ex.Message.ToString() + System.Environment.NewLine;
                        if (ex.Data != null)
                            errorMsg = errorMsg + "Data:  " + ex.Data.ToString() + System.Environment.NewLine;
                        if (ex.HelpLink != null)
                            errorMsg = errorMsg + "HelpLink:  " + ex.HelpLink.ToString() + System.Environment.NewLine;
                        if (ex.Source != null)
                            errorMsg = errorMsg + "Source:  " + ex.Source.ToString() + System.Environment.NewLine;
                        if (ex.StackTrace != null)
                            errorMsg = errorMsg + "StackTrace:  " + ex.StackTrace.ToString() + System.Environment.NewLine;
                        if (ex.TargetSite != null)
                            errorMsg = errorMsg + "TargetSite:  " + ex.TargetSite.ToString() + System.Environment.NewLine;
                        // Only the first inner exception is named here; PopulateInnerEx walks the
                        // rest of the chain itself.
                        if (ex.InnerException != null)
                            errorMsg = errorMsg + "inner:  " + PopulateInnerEx(ex.InnerException) + System.Environment.NewLine;
                    }

                }
                catch (Exception ex1)
                {
                    errorMsg += ex1.Message;
                }

                // The ErrorLogs folder is not created here. AppendAllText creates Errors.txt when
                // it is missing but throws if the folder does not exist, and the outer catch then
                // drops the entry without a trace.
                DirectoryInfo di = new DirectoryInfo(CurrentDirectory + @"\singsaamDB\ErrorLogs");
                File.AppendAllText(di + "\\" + FileName, errorMsg + System.Environment.NewLine);
               
            }
            catch (Exception ex1)
            {
            }
        }

        /// <summary>
        /// Logs a message and stack trace supplied as plain strings, for callers that no longer
        /// hold the exception object. No field inspection or inner-exception walk takes place.
        /// </summary>
        public static void logerror(string StackTrace, string Message, string CurrentDirectory)
        {
            try
            {
                System.Windows.Forms.MessageBox.Show(Message);
                if (CurrentDirectory == null)
                {
                    CurrentDirectory = System.IO.Directory.GetCurrentDirectory();
                }
                string FileName = "Errors.txt";
                String errorMsg;
                // Layout is timestamp, stack trace and message on separate lines, then a blank
                // line. With the line break AppendAllText adds below, a message "x" ends the entry
                // as "x" followed by three line breaks, leaving two blank lines before the next
                // entry.
                errorMsg = System.DateTime.Now.ToString() + Environment.NewLine + StackTrace + Environment.NewLine + Message + Environment.NewLine + Environment.NewLine;

                DirectoryInfo di = new DirectoryInfo(CurrentDirectory + @"\singsaamDB\ErrorLogs");
                File.AppendAllText(di + "\\" + FileName, errorMsg + System.Environment.NewLine);

          
            }
            catch (Exception ex)
            {
            }

        }


        /// <summary>
        /// Logs an exception always under the process working directory; it accepts no base path.
        /// </summary>
        public static void logerror(System.Exception ex)
        {
            try
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                 

                string FileName = "Errors.txt";

              string CurrentDirectory = System.IO.Directory.GetCurrentDirectory();
                
               
                String errorMsg;
                // Here the header already carries the stack trace and message. Both therefore
                // appear twice in the entry, once here and again in the labelled lines below.
                errorMsg = System.DateTime.Now.ToString() + Environment.NewLine + ex.StackTrace + Environment.NewLine + ex.Message + Environment.NewLine + Environment.NewLine;

                try
                {
                    {
                        if (ex.Message != null)
                            errorMsg = errorMsg + "Message:  " + ex.Message.ToString() + System.Environment.NewLine;
                        if (ex.Data != null)
                            errorMsg = errorMsg + "Data:  " + ex.Data.ToString() + System.Environment.NewLine;
                        if (ex.HelpLink != null)
                            errorMsg = errorMsg + "HelpLink:  " + ex.HelpLink.ToString() + System.Environment.NewLine;
                        if (ex.Source != null)
                            errorMsg = errorMsg + "Source:  " + ex.Source.ToString() + System.Environment.NewLine;
                        if (ex.StackTrace != null)
                            errorMsg = errorMsg + "StackTrace:  " + ex.StackTrace.ToString() + System.Environment.NewLine;
                        if (ex.TargetSite != null)
                            errorMsg = errorMsg + "TargetSite:  " + ex.TargetSite.ToString() + System.Environment.NewLine;
                        if (ex.InnerException != null)
                            errorMsg = errorMsg + "inner:  " + PopulateInnerEx(ex.InnerException) + System.Environment.NewLine;
                    }

                }
                catch (Exception ex1)
                {
                    errorMsg += ex1.Message;
                }

                // Two extra line breaks, plus the one added when writing, leave blank lines that
                // set this entry apart from the next one.
                errorMsg = errorMsg + Environment.NewLine + Environment.NewLine;
                DirectoryInfo di = new DirectoryInfo(CurrentDirectory + @"\singsaamDB\ErrorLogs");
                File.AppendAllText(di + "\\" + FileName, errorMsg + System.Environment.NewLine);

               
            }
            catch (Exception ex1)
            {
            }
        }
        /// <summary>
        /// Logs an exception together with a source Uri. The Uri is written into the header after
        /// the literal "Midia element error  source:", so the entry shows which source was
        /// involved.
        /// </summary>
        public static void logerror(System.Exception ex, Uri source, string CurrentDirectory)
        {
            try
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                if (CurrentDirectory == null)
                {
                    CurrentDirectory = System.IO.Directory.GetCurrentDirectory();
                }
                string FileName = "Errors.txt";

                String errorMsg;
                // source is dereferenced through ToString. A null Uri therefore throws here, after
                // the MessageBox has already shown, and the outer catch discards the entry without
                // writing anything.
                errorMsg = System.DateTime.Now.ToString() + " Midia element error  source: " + source.ToString() + Environment.NewLine + " exception  " + ex.Message + Environment.NewLine + Environment.NewLine;


                try
                {
                    {
                        if (ex.Message != null)
                            errorMsg = errorMsg + "Message:  " + ex.Message.ToString() + System.Environment.NewLine;
                        if (ex.Data != null)
                            errorMsg = errorMsg + "Data:  " + ex.Data.ToString() + System.Environment.NewLine;
                        if (ex.HelpLink != null)
                            errorMsg = errorMsg + "HelpLink:  " + ex.HelpLink.ToString() + System.Environment.NewLine;
                        if (ex.Source != null)
                            errorMsg = errorMsg + "Source:  " + ex.Source.ToString() + System.Environment.NewLine;
                        if (ex.StackTrace != null)
                            errorMsg = errorMsg + "StackTrace:  " + ex.StackTrace.ToString() + System.Environment.NewLine;
                        if (ex.TargetSite != null)
                            errorMsg = errorMsg + "TargetSite:  " + ex.TargetSite.ToString() + System.Environment.NewLine;
                        if (ex.InnerException != null)
                            errorMsg = errorMsg + "inner:  " + PopulateInnerEx(ex.InnerException) + System.Environment.NewLine;

                    }

                }
                catch (Exception ex1)
                {
                    errorMsg += ex1.Message;
                }
                errorMsg = errorMsg + Environment.NewLine + Environment.NewLine;
                DirectoryInfo di = new DirectoryInfo(CurrentDirectory + @"\singsaamDB\ErrorLogs");
                File.AppendAllText(di + "\\" + FileName, errorMsg + System.Environment.NewLine);
            }
            catch(Exception ey)
            { }
        }

        /// <summary>
        /// Writes e.Exception to Errors.txt under the process working directory, without first
        /// showing the exception message to the user.
        /// </summary>
        public static void logerror(ThreadExceptionEventArgs e)
        {
            try
            {
                Exception ex = e.Exception;
                string FileName = "Errors.txt";
                string CurrentDirectory = System.IO.Directory.GetCurrentDirectory();


                String errorMsg;
                // The header holds the timestamp, stack trace and message followed by three line
                // breaks. After it come the same labelled field lines the other overloads write.
                errorMsg = System.DateTime.Now.ToString() + Environment.NewLine + ex.StackTrace + Environment.NewLine + ex.Message + Environment.NewLine + Environment.NewLine + Environment.NewLine;

                try
                {
                    {
                        if (ex.Message != null)
                            errorMsg = errorMsg + "Message:  " + ex.Message.ToString() + System.Environment.NewLine;
                        if (ex.Data != null)
                            errorMsg = errorMsg + "Data:  " + ex.Data.ToString() + System.Environment.NewLine;
                        if (ex.HelpLink != null)
                            errorMsg = errorMsg + "HelpLink:  " + ex.HelpLink.ToString() + System.Environment.NewLine;
                        if (ex.Source != null)
                            errorMsg = errorMsg + "Source:  " + ex.Source.ToString() + System.Environment.NewLine;
                        if (ex.StackTrace != null)
                            errorMsg = errorMsg + "StackTrace:  " + ex.StackTrace.ToString() + System.Environment.NewLine;
                        if (ex.TargetSite != null)
                            errorMsg = errorMsg + "TargetSite:  " + ex.TargetSite.ToString() + System.Environment.NewLine;
                        if (ex.InnerException != null)
                            errorMsg = errorMsg + "inner:  " + PopulateInnerEx(ex.InnerException) + System.Environment.NewLine;
                    }

                }
                catch (Exception ex1)
                {
                    errorMsg += ex1.Message;
                }
                errorMsg = errorMsg + Environment.NewLine + Environment.NewLine;
                DirectoryInfo di = new DirectoryInfo(CurrentDirectory + @"\singsaamDB\ErrorLogs");

                File.AppendAllText(di + "\\" + FileName, errorMsg + System.Environment.NewLine);

            }
            catch (Exception ex1)
            {
               // Here a failure to write the log is reported to the user instead of being dropped.
               // A null e.Exception also lands here, because ex.StackTrace is read above, outside
               // the inner try.
               MessageBox.Show(ex1.Message); 
            }
        }

        /// <summary>
        /// Logs the ExceptionObject of an UnhandledExceptionEventArgs. That property is typed
        /// object, so only its ToString text is written; for an Exception this text includes the
        /// type, message, inner exceptions and stack trace.
        /// </summary>
        public static void logerror(UnhandledExceptionEventArgs e)
        {
            try
            {
                // No labelled field lines follow, because the object is never cast to Exception. A
                // null ExceptionObject throws here and is reported through the MessageBox in the
                // catch.
                string ex = e.ExceptionObject.ToString();
                string FileName = "Errors.txt";
                string CurrentDirectory = System.IO.Directory.GetCurrentDirectory();


                String errorMsg;
                errorMsg = System.DateTime.Now.ToString() + Environment.NewLine + ex + Environment.NewLine + Environment.NewLine + Environment.NewLine;


                errorMsg = errorMsg + Environment.NewLine + Environment.NewLine;
                DirectoryInfo di = new DirectoryInfo(CurrentDirectory + @"\singsaamDB\ErrorLogs");

                File.AppendAllText(di + "\\" + FileName, errorMsg + System.Environment.NewLine);

            }
            catch (Exception ex1)
            {
                MessageBox.Show(ex1.Message);
            }
        }

        /// <summary>
        /// Formats an inner exception and, through recursion, every exception below it. Each level
        /// lists its fields as Data, HelpLink, Message, Source, StackTrace and TargetSite, then the
        /// nested result.
        /// </summary>
        private static string PopulateInnerEx(Exception e)
        {
            // This null check ends the recursion, so the deepest level's
            // InnerException_InnerException line reads "Null". One inner exception with no further
            // inner yields a single block ending in that line; recursion depth equals the length
            // of the chain.
            if (e == null)
                return "Null";
            String In_message = "  InnerException_Message:" + e.Message + System.Environment.NewLine;
            String In_Data = "  InnerException_Data:" + e.Data + System.Environment.NewLine;
            String In_HelpLink = "  InnerException_HelpLink:" + e.HelpLink + System.Environment.NewLine;
            String In_Source = "  InnerException_Source:" + e.Source + System.Environment.NewLine;
            String In_StackTrace = "  InnerException_StackTrace:" + e.StackTrace + System.Environment.NewLine;
            String In_TargetSite = "  InnerException_TargetSite:" + e.TargetSite + System.Environment.NewLine;
            String In_InnerException = "  InnerException_InnerException:" + PopulateInnerEx(e.InnerException) + System.Environment.NewLine;
            // Message is built first but comes third in the returned text. Null fields concatenate
            // as empty strings, so every label line is present whatever the exception holds.
            return In_Data + In_HelpLink + In_message + In_Source + In_StackTrace + In_TargetSite + In_InnerException;
        }

    }
}
