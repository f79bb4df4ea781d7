/*
 * Lets only one launcher run at a time through a named mutex; a second copy proceeds only if
 * started with "--updated" and the first releases the mutex within 15 seconds. It then widens the
 * TLS protocols, sets the connection limit, deletes the ".old" file beside the executable and runs
 * MainForm until it closes.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace CavernsFunLauncher
{
    static class Program
    {
        public static readonly Version Version = Assembly.GetExecutingAssembly().GetName().Version;
        public static readonly string ExePath = Assembly.GetExecutingAssembly().Location;

        [STAThread]
        static void Main(string[] args)
        {
            bool createdNew;
            var mutex = new Mutex(true, "CavernsFunLauncher-1", out createdNew);
            try
            {
                if (!createdNew)
                {
                    // A previous instance is exiting to let the updated copy take over.
                    bool waitingOnRelaunch = Array.IndexOf(args, "--updated") >= 0;
                    try
                    {
                        // WaitOne returns false if the other instance still holds the mutex after
                        // 15 seconds. An abandoned mutex means that instance exited without
                        // releasing it; this thread then owns the mutex and startup continues.
                        if (!waitingOnRelaunch || !mutex.WaitOne(15000)) return;
                    }
                    catch (AbandonedMutexException) { }
                }

                // Also enable TLS 1.2 and 1.3.
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;
                ServicePointManager.DefaultConnectionLimit = 8;

                // Reap the backup left by a previous self-update.
                try { File.Delete(ExePath + ".old"); } catch { }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new MainForm());
            }
            finally
            {
                mutex.Dispose();
            }
        }
    }
}
