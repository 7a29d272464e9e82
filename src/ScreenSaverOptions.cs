/*
 * A settings dialog for the screen saver that keeps its values in one XML file, whose path sits in
 * the public static settingsFile so it can be pointed elsewhere before the dialog is built. The
 * constructor loads that file through LoadSettings and copies each field into its control.
 * GetSettings reads the controls back into a fresh ScreenSaverSettings for two uses. OK serializes
 * that object over the file and closes, while Preview hands it to a ScreenSaverForm without
 * saving. Cancel closes without writing anything.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace AviScreenSaver
{
	/// <summary>
	/// Screen Saver settings dialog
	/// </summary>
	public class ScreenSaverOptions : Form
	{
		private Label labelFiles;
		private TextBox textBoxFiles;
		private Label labelFolder;
		private TextBox textBoxFolder;
		private Label labelGrid;
		private NumericUpDown numericRows;
		private NumericUpDown numericCols;
		private Label labelVolume;
		private NumericUpDown numericVolume;
		private CheckBox checkBoxStretch;
		private CheckBox checkBoxShuffle;
		private Button buttonPreview;
		private Button buttonOK;
		private Button buttonCancel;
		/// <summary>
		/// One serializer serves both LoadSettings and the OK handler, so reading and writing
		/// always use the same XML shape.
		/// </summary>
		static XmlSerializer serializer = new XmlSerializer(typeof(ScreenSaverSettings));
		/// <summary>
		/// Settings file, in the user's application-data folder
		/// </summary>
		public static string settingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AviScreenSaver.xml");

		/// <summary>
		/// Shows the saved settings, or the defaults when there are none
		/// </summary>
		public ScreenSaverOptions(IntPtr hwnd)
		{
			InitializeComponent();
			ScreenSaverSettings ss = new ScreenSaverSettings();
			// Any failure while loading, such as a missing file or malformed XML, is swallowed,
			// and the defaults stay in place: empty file and folder, a 1 by 1 grid and volume 50.
			try
			{
				ss = LoadSettings(settingsFile);
			}
			catch{}
			this.textBoxFiles.Text = ss.FileToPlay;
			this.textBoxFolder.Text = ss.FolderToPlay;
			this.numericRows.Value = ss.VideoGridRows;
			this.numericCols.Value = ss.VideoGridCols;
			this.numericVolume.Value = ss.Volume;
			this.checkBoxStretch.Checked = ss.StretchToFit;
			this.checkBoxShuffle.Checked = ss.Shuffle;
		}

		/// <summary>
		/// Reads settings from an XML file; throws when it is missing or bad
		/// </summary>
		public static ScreenSaverSettings LoadSettings(string file)
		{
			using (FileStream fs = File.OpenRead(file))
				return (ScreenSaverSettings)serializer.Deserialize(fs);
		}

		private ScreenSaverSettings GetSettings()
		{
			ScreenSaverSettings ss = new ScreenSaverSettings();
			ss.FileToPlay = this.textBoxFiles.Text;
			ss.FolderToPlay = this.textBoxFolder.Text;
			// The casts to int drop nothing, because the controls keep the default of no decimal
			// places.
			ss.VideoGridRows = (int)this.numericRows.Value;
			ss.VideoGridCols = (int)this.numericCols.Value;
			ss.Volume = (int)this.numericVolume.Value;
			ss.StretchToFit = this.checkBoxStretch.Checked;
			ss.Shuffle = this.checkBoxShuffle.Checked;
			return ss;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// The settings folder may not exist yet, so it is created first; this does nothing
			// when it is already there.
			Directory.CreateDirectory(Path.GetDirectoryName(settingsFile));
			// File.Create truncates an existing file, so the new XML replaces the old settings
			// entirely.
			using (FileStream fs = File.Create(settingsFile))
				serializer.Serialize(fs, GetSettings());
			this.Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void buttonPreview_Click(object sender, EventArgs e)
		{
			// The preview runs on the current, unsaved control values. ShowDialog blocks until it
			// closes, and the using block then disposes it.
			using (ScreenSaverForm preview = new ScreenSaverForm(0, GetSettings()))
				preview.ShowDialog();
		}

		private void InitializeComponent()
		{
			this.labelFiles = new Label();
			this.textBoxFiles = new TextBox();
			this.labelFolder = new Label();
			this.textBoxFolder = new TextBox();
			this.labelGrid = new Label();
			this.numericRows = new NumericUpDown();
			this.numericCols = new NumericUpDown();
			this.labelVolume = new Label();
			this.numericVolume = new NumericUpDown();
			this.checkBoxStretch = new CheckBox();
			this.checkBoxShuffle = new CheckBox();
			this.buttonPreview = new Button();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			this.labelFiles.Location = new Point(8, 12);
			this.labelFiles.Size = new Size(150, 20);
			this.labelFiles.Text = "Files (comma-separated):";
			this.textBoxFiles.Location = new Point(160, 8);
			this.textBoxFiles.Name = "textBoxFiles";
			this.textBoxFiles.Size = new Size(152, 20);
			this.labelFolder.Location = new Point(8, 38);
			this.labelFolder.Text = "Folder:";
			this.textBoxFolder.Location = new Point(160, 34);
			this.textBoxFolder.Name = "textBoxFolder";
			this.textBoxFolder.Size = new Size(152, 20);
			this.labelGrid.Location = new Point(8, 64);
			this.labelGrid.Text = "Rows, columns:";
			this.numericRows.Location = new Point(160, 60);
			this.numericRows.Minimum = new decimal(1);
			this.numericRows.Name = "numericRows";
			this.numericRows.Size = new Size(56, 20);
			this.numericCols.Location = new Point(224, 60);
			this.numericCols.Minimum = new decimal(1);
			this.numericCols.Name = "numericCols";
			this.numericCols.Size = new Size(56, 20);
			this.labelVolume.Location = new Point(8, 90);
			this.labelVolume.Text = "Volume:";
			this.numericVolume.Location = new Point(160, 86);
			this.numericVolume.Name = "numericVolume";
			this.numericVolume.Size = new Size(56, 20);
			this.checkBoxStretch.Location = new Point(8, 112);
			this.checkBoxStretch.Name = "checkBoxStretch";
			this.checkBoxStretch.Text = "Stretch to fit";
			this.checkBoxShuffle.Location = new Point(160, 112);
			this.checkBoxShuffle.Name = "checkBoxShuffle";
			this.checkBoxShuffle.Text = "Shuffle";
			this.buttonPreview.Location = new Point(8, 144);
			this.buttonPreview.Name = "buttonPreview";
			this.buttonPreview.Text = "Preview";
			this.buttonPreview.Click += new System.EventHandler(this.buttonPreview_Click);
			this.buttonOK.Location = new Point(156, 144);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			this.buttonCancel.Location = new Point(237, 144);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			this.ClientSize = new Size(320, 176);
			this.Controls.Add(this.labelFiles);
			this.Controls.Add(this.textBoxFiles);
			this.Controls.Add(this.labelFolder);
			this.Controls.Add(this.textBoxFolder);
			this.Controls.Add(this.labelGrid);
			this.Controls.Add(this.numericRows);
			this.Controls.Add(this.numericCols);
			this.Controls.Add(this.labelVolume);
			this.Controls.Add(this.numericVolume);
			this.Controls.Add(this.checkBoxStretch);
			this.Controls.Add(this.checkBoxShuffle);
			this.Controls.Add(this.buttonPreview);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "ScreenSaverOptions";
			this.Text = "Screen Saver Settings";
			this.ResumeLayout(false);
		}
	}
}
