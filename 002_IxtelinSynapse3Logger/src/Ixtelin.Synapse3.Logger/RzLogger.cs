/*
 * Appends timestamped lines to a log file under the local application data folder, at the relative
 * path given by the "log_filepath" app setting. The static constructor runs once, before first
 * use: it derives the main and performance log paths, creates the folder, deletes one numbered
 * backup once the ".49.log" slot is taken, and moves an oversized log into the first free numbered
 * slot. The main-log writers share one lock, and every writer swallows its I/O errors. Several
 * writers do nothing when an NUnit framework assembly is loaded, as found by UnitTestDetector.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace Ixtelin.Synapse3.Logging
{
    public static class RzLogger
    {
        private static readonly object _syncObject = new object();
        private static string _LogPath = "sample.log";
        private static string _PerformanceLogPath = "sample.log";
        private static long _LogPathMaxSize = 5120000;

        static RzLogger()
        {
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // If the setting holds an absolute path, Path.Combine returns it unchanged and the app
            // data folder is ignored. This line sits outside the try, so a failure here fails the
            // type initializer.
            _LogPath = Path.Combine(folderPath, ConfigurationManager.AppSettings["log_filepath"]);
            string fileName = Path.GetFileName(_LogPath);
            string directoryName = Path.GetDirectoryName(_LogPath);
            _LogPath = Path.Combine(directoryName, fileName);
            // The file name is swapped out of the full path, so "...\Logs\app.log" gives
            // "...\Logs\UIPerformance.log" in the same folder.
            _PerformanceLogPath = _LogPath.Replace(fileName, "UIPerformance.log");

            try
            {
                // check directory exists
                if (!Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }

                // remove old files
                try
                {
                    // ChangeExtension turns "app.log" into "app.49.log", the highest slot the
                    // rotation below can fill.
                    string lastPath = Path.ChangeExtension(_LogPath, ".49.log");
                    if (File.Exists(lastPath))
                    {
                        // Only slots 0 to 24 are checked, and the loop stops after the first
                        // deletion, so each start frees at most one slot.
                        for (int i = 0; i < 25; i++)
                        {
                            string path = Path.ChangeExtension(_LogPath, "." + i.ToString() + ".log");
                            if (File.Exists(path))
                            {
                                // delete our file
                                File.Delete(path);
                                break;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    Console.WriteLine("Failed to cleanup logs. ");
                }

                // check the file
                if (File.Exists(_LogPath))
                {
                    FileInfo info = new FileInfo(_LogPath);
                    // The limit is 5,120,000 bytes. Size is checked only here, at startup, so the
                    // log can grow past it while the process runs.
                    if (info.Length > _LogPathMaxSize)
                    {
                        // time to rotate
                        for (int i = 0; i < 50; i++)
                        {
                            string path = Path.ChangeExtension(_LogPath, "." + i.ToString() + ".log");
                            if (!File.Exists(path))
                            {
                                // move our file
                                File.Move(_LogPath, path);
                                break;
                            }
                        }

                    }
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Error verifying log file: " + e.Message);
            }
        }

        public static void WriteLine(string logMessage)
        {
            // The lock orders writes between threads of this process only. Another process writing
            // the same file can make the open fail, and that line is dropped.
            lock (_syncObject)
            {
                // The time is local, and a colon (not a dot) separates the milliseconds, for
                // example "[2020-01-31 14:05:09:123] ".
                string outputLine = "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff") + "] " + logMessage;
                try
                {
                    const int defaultBufferSize = 4096;
                    // A new writer is opened for each line and disposed at once, so nothing stays
                    // buffered if the process exits.
                    using (StreamWriter outputFile = new StreamWriter(_LogPath, append: true, encoding: System.Text.Encoding.UTF8, bufferSize: 16 * defaultBufferSize))
                    {
                        outputFile.WriteLine(outputLine);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public static void WriteLine(DateTime time, string logMessage)
        {
            // Unlike the one-argument overload, this overload writes nothing under NUnit. The
            // caller supplies the timestamp.
            if (!UnitTestDetector.IsRunningFromNUnit)
            {
                lock (_syncObject)
                {
                    string outputLine = "[" + time.ToString("yyyy-MM-dd HH:mm:ss:fff") + "] " + logMessage;
                    try
                    {
                        const int defaultBufferSize = 4096;
                        using (StreamWriter outputFile = new StreamWriter(_LogPath, append: true, encoding: System.Text.Encoding.UTF8, bufferSize: 16 * defaultBufferSize))
                        {
                            outputFile.WriteLine(outputLine);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        public static void WriteLogs( string logMessage )
        {
            if (!UnitTestDetector.IsRunningFromNUnit)
            {
                lock (_syncObject)
                {
                    // The message is framed by a line of equals signs above, which holds the
                    // timestamp, and a plain line of equals signs below.
                    string outputLine = "===============================["
                    + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff") + "]=============================== " + Environment.NewLine
                    + logMessage + Environment.NewLine
                    + "=======================================================================================";
                    try
                    {
                        const int defaultBufferSize = 4096;
                        using (StreamWriter outputFile = new StreamWriter(_LogPath, append: true, encoding: System.Text.Encoding.UTF8, bufferSize: 16 * defaultBufferSize))
                        {
                            outputFile.WriteLine(outputLine);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

        }

        public static void FunctionExecutionTimeLog( string FunName )
        {
            if (!UnitTestDetector.IsRunningFromNUnit)
            {
                try
                {
                    // This relative name is resolved against the current working directory. Lines
                    // are appended only if the file already exists, so creating the file turns
                    // this logging on.
                    string nameLogPath = "FunctionExecutionTimeLog.txt";
                    if (File.Exists(nameLogPath))
                    {
                        string outputLine = "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff") + "] " + FunName;
                        // The newline comes before each entry, so the file never ends with one.
                        File.AppendAllText(nameLogPath, Environment.NewLine + outputLine);
                    }
                }
                catch (Exception)
                {
                }
            }
       }

        public static void Fatal<T>(T exception, string message) where T : Exception
        {
            // Appending the exception uses its ToString text, which includes the type, message and
            // stack trace. This call goes through WriteLine, so it still writes under NUnit.
            WriteLine("FATAL: " + message + Environment.NewLine + exception);
        }

        public static void ParameterizedLogger(MethodBase method, params object[] parameters)
        {
            // Each parameter's text goes on its own line under "Namespace.Type.Method
            // Parameters:".
            WriteLine(string.Format("{0}.{1}", method.DeclaringType.FullName, method.Name) + " Parameters:" + Environment.NewLine + string.Join(Environment.NewLine, parameters));
        }

        public static void UIPerformanceTimeLog(string FunName)
        {
            if (!UnitTestDetector.IsRunningFromNUnit)
            {
                try
                {
                    string outputLine = "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff") + "] " + FunName;
                    // This writer takes no lock and has no size rotation of its own.
                    File.AppendAllText(_PerformanceLogPath, Environment.NewLine + outputLine);
                }
                catch (Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// Assemblies are scanned once, when the class is first used, so an NUnit assembly loaded later
    /// is never seen.
    /// </summary>
    internal static class UnitTestDetector
    {
        private static bool _runningFromNUnit;

        static UnitTestDetector()
        {
            _runningFromNUnit = false;
            foreach (System.Reflection.Assembly assem in AppDomain.CurrentDomain.GetAssemblies())
            {
                // The match is on the lowercased full display name, such as "nunit.framework,
                // Version=...".
                if (assem.FullName.ToLowerInvariant().StartsWith("nunit.framework"))
                {
                    _runningFromNUnit = true;
                    break;
                }
            }
        }

        public static bool IsRunningFromNUnit
        {
            get { return _runningFromNUnit; }
        }
    }
}
