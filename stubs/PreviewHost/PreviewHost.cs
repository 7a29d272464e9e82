// Stand-in for Windows' preview pane: opens a 152 x 112 window and runs the screen saver's entry
// point in-process (Mono takes no foreign parent handle) with /p and that window's handle.
using System;
using System.Windows.Forms;

class PreviewHost
{
	[STAThread]
	static void Main()
	{
		Form host = new Form();
		host.ClientSize = new System.Drawing.Size(152, 112);
		host.Show();
		typeof(AviScreenSaver.Splash).Assembly.EntryPoint.Invoke(null, new object[] { new string[] { "/p", host.Handle.ToString() } });
	}
}
