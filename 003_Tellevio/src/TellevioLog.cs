/*
 * Keeps an in-memory list of log messages and writes them to numbered text files in a folder under
 * the user's Documents folder. The constructor builds the folder path and calls InitFile, which
 * rotates older log1.txt to log9.txt files before the current run writes anything. In live mode,
 * Add also appends each message at once to log0.txt, and a write failure switches live mode off.
 * WriteAll later writes the whole buffer to log1.txt. Every file name is appended directly to
 * path, so the order constructor, then Add calls, then WriteAll, keeps all output in that one
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Tellevio
{
   public class TellevioLog
    {
        /// <summary>
        /// Built as the Documents folder path plus Dir by plain string concatenation, with no
        /// separator inserted, so Dir needs a leading and trailing separator for path + filename to
        /// name a file inside the folder.
        /// </summary>
        private String path;
        /// <summary>
        /// Set to log0.txt in live mode and to log1.txt otherwise; WriteAll and a failed live write
        /// both switch it to log1.txt.
        /// </summary>
        private String filename;
        /// <summary>
        /// Holds every message passed to Add for the life of the object; WriteAll writes all of
        /// them.
        /// </summary>
        private List<String> Msg;
        private Boolean livelog;

        public TellevioLog(String Dir, Boolean LiveLog)
        {
            path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            path += Dir;
            livelog = LiveLog;
            Msg = new List<String>();
            InitFile();
        }

        /// <summary>
        /// The message is always buffered and sent to the debugger output, and in live mode it is
        /// also appended to the current file at once.
        /// </summary>
        public void Add(String Message)
        {
            Msg.Add(Message);
           System.Diagnostics.Debug.WriteLine(Message);
            if (livelog)
            {
                WriteLine(Message);
            }
        }

        /// <summary>
        /// In live mode the filename switches from log0.txt to log1.txt first, so the complete
        /// buffer lands in its own file next to the live copy. The call returns false after
        /// recording the exception text through Add.
        /// </summary>
        public Boolean WriteAll(Boolean append)
        {
            StreamWriter s = null;
            if (livelog)
            {
                filename = "log1.txt";
               
            }
            try
            {
                using (s = new StreamWriter(path + filename, append))
                {
                    for (int i = 0; i < Msg.Count; i++)
                    {
                        s.WriteLine(Msg[i]);
                    }
                    s.Close();
                }
            }
            catch (Exception e)
            {
                Add(e.ToString());
                return false;
            }
            return true;
        }

        public Boolean isLiveLog()
        {
            return livelog;
        }

        /// <summary>
        /// Opens the file in append mode for each line, so every line is on disk as soon as the
        /// call returns.
        /// </summary>
        private void WriteLine(String Line)
        {
            StreamWriter s = null;
            try
            {
                using (s = new StreamWriter(path + filename, true))
                {
                    s.WriteLine(Line);
                    s.Close();
                }
            }
            catch (Exception e)
            {
                // Live mode is turned off before Add is called, so the two Add calls below only
                // buffer the notice and the exception and do not call back into this method.
                if (livelog)
                {
                    livelog = false;
                    filename = "log1.txt";
                }
                Add("LiveLog wird aufgrund eines Fehlers Beendet!");
                Add(e.ToString());
            }
        }
        /// <summary>
        /// Creates the folder when it is missing. Otherwise it deletes log0.txt in live mode and
        /// shifts log1.txt to log9.txt up by one number, dropping the ninth file.
        /// </summary>
        private void InitFile()
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            else
            {
                try
                {
                    String[] Dir = Directory.GetFiles(path);
                    List<String> logFiles = new List<String>();
                    for (int i = 0; i < Dir.Length; i++)
                    {
                        // Walks back from the end to the last '\\', '/' or ':' so that cmp is only
                        // the file name part of the full path.
                        int pos = Dir[i].Length;
                        while (pos > 0 && Dir[i][pos - 1] != '\\' && Dir[i][pos - 1] != '/' && Dir[i][pos - 1] != ':')
                        {
                            pos--;
                        }
                        String cmp = Dir[i].Substring(pos);
                        if (String.Compare(cmp, "log0.txt") == 0)
                        {
                            if (livelog)
                            {
                                File.Delete(path + cmp);
                            }
                        }
                        else
                        {
                            // Only log1.txt to log9.txt are collected, since j runs from 1 to 9.
                            for (int j = 1; j < 10; j++)
                            {
                                if (String.Compare(cmp, "log" + j + ".txt") == 0)
                                {
                                    logFiles.Add(cmp);
                                }
                            }
                        }
                    }
                    // With one-digit numbers, ordinal string order is numeric order, so logFiles[i
                    // - 1] is the i-th oldest name.
                    logFiles.Sort();
                    // Runs from the highest index down so no move lands on a name that is still to
                    // be moved. For example, with log1 to log3: log3 goes to log4, then log2 to
                    // log3, then log1 to log2. At i == 9 the file is deleted instead, so at most
                    // nine numbered files stay.
                    for (int i = logFiles.Count; i > 0; i--)
                    {
                        if (i == 9)
                        {
                            File.Delete(path + logFiles[i - 1]);
                            continue;
                        }
                        File.Move(path + logFiles[i - 1], path + "log" + (i + 1) + ".txt");
                    }
                    // Removes any log1.txt that is still present after the shift, so the name is
                    // free for WriteAll.
                    File.Delete(path + "log1.txt");
                    

                }
                catch (Exception e)
                {
                    Add(e.ToString());
                }
            }
            if (livelog)
            {
                filename = "log0.txt";
            }
            else
            {
                filename = "log1.txt";
            }
        }
       
    }
}
