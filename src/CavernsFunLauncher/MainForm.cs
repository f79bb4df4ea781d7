/*
 * Checks a configured update feed when the window loads and, if the feed lists a newer version,
 * swaps the downloaded launcher in for the running executable. It then restarts with --updated and
 * closes. The single label reports each stage, or the error message if any step throws.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace CavernsFunLauncher
{
    class MainForm : Form
    {
        readonly Label status = new Label { Dock = DockStyle.Fill };

        public MainForm()
        {
            Text = Application.ProductName + " " + Program.Version;
            Controls.Add(status);
            Load += OnLoad;
        }

        async void OnLoad(object sender, EventArgs e)
        {
            try
            {
                // Relative names below resolve against this base, so a feed URL without a trailing
                // slash loses its last path segment.
                var feed = new Uri(ConfigurationManager.AppSettings["UpdateUrl"]);
                using (var client = new WebClient())
                {
                    status.Text = "Checking for updates...";
                    var latest = new Version((await client.DownloadStringTaskAsync(new Uri(feed, "version.txt"))).Trim());
                    // Equal versions count as current, so a feed reporting 1.2.0 to a running
                    // 1.2.0 stops here.
                    if (latest <= Program.Version)
                    {
                        status.Text = "Up to date.";
                        return;
                    }
                    status.Text = "Downloading " + latest + "...";
                    // Downloading to a .new sibling leaves the running exe untouched if the
                    // transfer fails.
                    await client.DownloadFileTaskAsync(new Uri(feed, "CavernsFunLauncher.exe"), Program.ExePath + ".new");
                }
                // A running exe can be renamed but not overwritten; Program.Main reaps the backup.
                File.Move(Program.ExePath, Program.ExePath + ".old");
                File.Move(Program.ExePath + ".new", Program.ExePath);
                Process.Start(Program.ExePath, "--updated");
                // Exiting releases the mutex that the new copy waits on.
                Close();
            }
            catch (Exception ex)
            {
                status.Text = "Update failed: " + ex.Message;
            }
        }
    }
}
