using System;
using System.Windows.Forms;

namespace AviScreenSaver
{
	/// <summary>
	/// Preview: a caption drawn as a child of the window whose handle Windows gives with /p
	/// </summary>
	public class Splash : Form
	{
		private Label labelCaption;
		IntPtr ParentHandle;

		public Splash(IntPtr parent)
		{
			ParentHandle = parent;
			InitializeComponent();
		}

		/// <summary>
		/// A child window (WS_CHILD) at 0,0 of the preview window
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.Parent = ParentHandle;
				cp.Style = 0x40000000;
				cp.X = 0;
				cp.Y = 0;
				return cp;
			}
		}

		private void InitializeComponent()
		{
			this.labelCaption = new Label();
			this.SuspendLayout();
			this.labelCaption.Dock = DockStyle.Fill;
			this.labelCaption.ForeColor = System.Drawing.Color.White;
			this.labelCaption.Name = "labelCaption";
			this.labelCaption.Text = "AVI Screen Saver";
			this.labelCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(152, 112);
			this.Controls.Add(this.labelCaption);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Name = "Splash";
			this.ResumeLayout(false);
		}
	}
}
