using System;
using System.Windows.Forms;

namespace DrasaZo
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			if (!Properties.Settings.Default.Upgraded)
			{
				Properties.Settings.Default.Upgrade();
				Properties.Settings.Default.Upgraded = true;
			}
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainForm());
		}
	}
}
