using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace DrasaZo.Tests
{
    // The programme site's stand-in (stubs/site.py) serving a temporary folder, set as the proxy.
    sealed class Site : IDisposable
    {
        public readonly string Folder = Helpers.NewFolder();
        readonly Process process;

        public Site()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "stubs", "site.py"))) root = Path.GetDirectoryName(root);

            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();

            process = Process.Start(new ProcessStartInfo("python3", $"\"{Path.Combine(root, "stubs", "site.py")}\" {port} \"{Folder}\"") { UseShellExecute = false });
            for (int i = 0; i < 100; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); break; }
                catch (SocketException) { System.Threading.Thread.Sleep(100); }
            }
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        public string Add(string year, string file, byte[] data)
        {
            string path = Path.Combine(Directory.CreateDirectory(Path.Combine(Folder, "progdata", "kdb", year)).FullName, file);
            File.WriteAllBytes(path, data);
            return path;
        }

        public void Dispose()
        {
            process.Kill();
        }
    }

    static class Helpers
    {
        public static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        public static byte[] Audio(int length)
        {
            byte[] data = new byte[length];
            new Random(length).NextBytes(data);
            data[0] = 0xFF;
            return data;
        }

        // Shows MainForm as Program.Main does, with the download folder given.
        public static MainForm ShowForm(string dwldFolder)
        {
            Properties.Settings.Default.DWLDFolder = dwldFolder;
            MainForm form = new MainForm();
            CloseDialogs();
            form.Show();
            Application.DoEvents();
            return form;
        }

        [ThreadStatic] static Timer closer;
        static string caption;
        static bool waiting;

        // Closes each dialog opened on this thread, keeping the caption of the one CloseNextDialog
        // waits for; one left by a failed test's download is closed too, so no later test hangs.
        static void CloseDialogs()
        {
            if (closer != null) return;
            closer = new Timer { Interval = 50 };
            closer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => !(f is MainForm)).ToList())
                {
                    if (waiting) caption = dialog.Text;
                    dialog.Close();
                }
            };
            closer.Start();
        }

        public static T Get<T>(this Form form, string name) where T : Control
        {
            return (T)form.Controls[name];
        }

        // Does the step, then runs the message loop until a dialog opens; closes it and
        // returns its caption.
        public static string CloseNextDialog(Action step)
        {
            CloseDialogs();
            caption = null;
            waiting = true;
            step();
            for (DateTime until = DateTime.Now.AddSeconds(30); caption == null && DateTime.Now < until; System.Threading.Thread.Sleep(10))
                Application.DoEvents();
            waiting = false;
            return caption;
        }
    }
}
