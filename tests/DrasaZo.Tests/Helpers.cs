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
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Get<T>(this Form form, string name) where T : Control
        {
            return (T)form.Controls[name];
        }

        // Does the step, then runs the message loop until the form opens a dialog; closes it and
        // returns its caption.
        public static string CloseNextDialog(Form form, Action step)
        {
            string caption = null;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                {
                    caption = dialog.Text;
                    dialog.Close();
                }
            };
            timer.Start();
            step();
            for (DateTime until = DateTime.Now.AddSeconds(30); caption == null && DateTime.Now < until; System.Threading.Thread.Sleep(10))
                Application.DoEvents();
            timer.Dispose();
            return caption;
        }
    }
}
