/*
 * Starts the WinForms app with visual styles on and runs Form1 as the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace Launcher {
	internal static class ProgramEntry {
		/// <summary>应用程序的主入口点。</summary>
		[STAThread]
		private static void Main() {
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run( new IAPTool.Form1() );
		}
	}
}
