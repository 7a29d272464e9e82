using System;
using System.Windows.Forms;

namespace AviScreenSaver {
	/// <summary>
	/// Screen Saver entry points;
	/// </summary>
	public class MainScreenSaver {
		/// <summary>
		/// The main entry point for the Screen Saver.
		/// </summary>
		[STAThread]
		static void Main(string[] args) {
			if (args.Length == 0) // No arguments - so run config settings
				Application.Run(new ScreenSaverOptions(IntPtr.Zero));
			else
			{
				// Only the first two characters are compared, case-insensitively, so "/p:1234" or
				// "/C" also select their mode.
				switch (args[0].ToLower().Trim().Substring(0,2)) {
					case "/c": // Configuration mode

						Application.Run(new ScreenSaverOptions(IntPtr.Zero));
						break;
					case "/s":

						for (int scrn = Screen.AllScreens.GetLowerBound(0); scrn<= Screen.AllScreens.GetUpperBound(0); scrn++)
						{
							Form form = new ScreenSaverForm(scrn);
							form.Closed += delegate { Application.Exit(); };
							form.Show();
						}
						Application.Run();
						break;
					case "/p":

						// Preview mode
						Application.Run(new Splash(new IntPtr(Convert.ToInt64(args[1]))));
						break;
					default:

						// Undefined argument
						return;
				}
			}
		}
	}
}
