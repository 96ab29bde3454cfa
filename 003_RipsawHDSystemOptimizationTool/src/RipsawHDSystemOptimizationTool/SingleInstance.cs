/*
 * Enforces a single running copy of the tool per user and session. Start claims a named mutex and
 * counts processes that share this executable's name. CheckIsRunning signals the existing instance
 * through App's pipe; if nothing answers, it kills the other copies instead. Stop releases the
 * mutex.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using Ixtelin.RipsawHDSystemOptimizationTool;
using Ixtelin.Synapse3.Logging;

public sealed class SingleInstance
{
    /// <summary>
    /// The field is volatile so that the double-checked lock in Instance sees a fully built object.
    /// </summary>
    private static volatile SingleInstance instance;
    private static object syncRoot = new Object();
    private static volatile Mutex mutex;
    const string MUTEX_NAME = "Global\\{1efe2a22-e730-4e05-8f5c-3eb3918de4d8}";
    private SingleInstance() { }
    public static SingleInstance Instance
    {
        get
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                        instance = new SingleInstance();
                }
            }
            return instance;
        }
    }
    public bool Start()
    {
        bool isNew;
        // Adding the user name gives each user a separate mutex. The Global\ prefix makes the name
        // visible across sessions, so users do not collide but the same user's sessions do.
        mutex = new Mutex(true, MUTEX_NAME + Environment.UserName, out isNew);

        if (!isNew)
            return false;

        int sessionId = Process.GetCurrentProcess().SessionId;
        // A count above 1 means another process in this session runs the same executable name,
        // even when the mutex check passed.
        if (Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location)).Count(x => x.SessionId == sessionId) > 1)
            return false;

        return true;
    }
    public bool CheckIsRunning()
    {
        try
        {
            using (var client = new NamedPipeClientStream(".", App.PipeName, PipeDirection.InOut, PipeOptions.WriteThrough))
            {
                RzLogger.WriteLine("CheckIsRunning");
                // This waits up to 1000 ms for App's listener and then sends the one byte that it
                // reads.
                client.Connect(1000);
                client.WriteByte(1);
            }
            return true;
        }
        catch (Exception excep)
        {
            RzLogger.WriteLine("Error CheckIsRunning" + excep);
            // A timeout or error is taken to mean that no instance is listening. The other
            // same-session copies are killed, and false lets this process continue.
            CloseOtherInstances();
            return false;
        }
    }
    public void CloseOtherInstances()
    {
        Process thisProc = Process.GetCurrentProcess();
        if (Process.GetProcessesByName(thisProc.ProcessName).Length > 1)
        {
            Process[] processes = Process.GetProcessesByName(thisProc.ProcessName);
            // Only processes in the current session count. Every one except this process is
            // killed.
            if (processes.Where(x => x.SessionId == thisProc.SessionId).Count() > 1)
            {
                for (int n = 0; n < processes.Length; n++)
                {
                    if (processes[n].Id != thisProc.Id && processes[n].SessionId == thisProc.SessionId)
                    {
                        processes[n].Kill();
                    }
                }
            }
        }
    }
    public void Stop()
    {
        try
        {
            // Errors are logged rather than thrown. For example, ReleaseMutex throws when the
            // calling thread does not own the mutex.
            mutex?.ReleaseMutex();
            mutex?.Dispose();
            mutex = null;
        }
        catch (Exception excep)
        {
            RzLogger.WriteLine("Error while releasing mutex" + excep);
        }
    }
}
