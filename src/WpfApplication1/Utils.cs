/*
 * Small file helpers used by MainWindow. One launches a link's target. The other two read and
 * write the desktop names file as one entry per line.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Windows;

namespace WpfApplication1
{
    public static class Utils
    {
        /// <summary>
        /// Starts an existing file or folder through the shell, with its parent directory as the
        /// working directory. It returns false without starting anything when the path is empty or
        /// does not exist.
        /// </summary>
        public static bool RunApplication(string fn)
        {
            System.Diagnostics.ProcessStartInfo proc = new System.Diagnostics.ProcessStartInfo();
            if (!string.IsNullOrEmpty(fn))
            {
                if (System.IO.File.Exists(fn) || System.IO.Directory.Exists(fn))
                {
                    proc.FileName = fn;
                    proc.WorkingDirectory = System.IO.Path.GetDirectoryName(fn);
                    System.Diagnostics.Process.Start(proc);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns one entry per line in file order, and an empty list for an empty file.
        /// </summary>
        public static List<string> LoadStringList(string filename)
        {
            List<string> LoadList = new List<string>();
            // Create an instance of StreamReader to read from a file.
            using (StreamReader sr = new StreamReader(filename))
            {
                String line;
                // Read lines from the file until the end of 
                // the file is reached.
                while ((line = sr.ReadLine()) != null)
                {
                    LoadList.Add(line);
                }
            }
            return LoadList;
        }

        /// <summary>
        /// Overwrites the whole file each call, writing one entry per line in list order.
        /// </summary>
        public static void SaveStringList(List<string> list1, string filename)
        {
            using (StreamWriter sw = new StreamWriter(filename))
            {
                foreach (string s in list1)
                    sw.WriteLine(s);
            }
        }
    }
}
