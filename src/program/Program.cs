/*
 * Starts the program, running Form_Wave's message loop until that form closes.
 */
using System;
using System.Windows.Forms;

namespace DCS_2000E_Wave {
	static class Program {
		// -------------------------------------
		// Main entry point
		// -------------------------------------
		[STAThread]
		static void Main() {
			Application.EnableVisualStyles();
			// Must precede creating any window, or it throws.
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Form_Wave());
		}
	}
}
