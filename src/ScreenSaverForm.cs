/*
 * Shows a borderless form covering one monitor, filled with a grid of VideoFrame controls that
 * each host a Windows Media Player control. The constructor loads settings and builds the grid in
 * SetVideo. Load then merges the comma-separated file list with the files of the configured
 * folder, gives each frame its own named playlist (shuffled if set) and starts every player. A key
 * press, a click, or a mouse move after the first recorded position closes the form, and closing
 * shows the cursor again.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.MediaPlayer;
using Microsoft.MediaPlayer.Interop;


namespace AviScreenSaver
{
	/// <summary>
	/// Screen Saver major form
	/// </summary>
	/// <remarks>This is the app form itself (no Main.....)</remarks>
	public partial class ScreenSaverForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer components;
		/// <summary>
		/// Mouse control
		/// </summary>
		Point MouseXY;
        /// <summary>
        /// screen number that will be set
        /// </summary>
        int ScreenNumber;
		#region PanelVideo
		// Media Panel
		/// <summary>
		/// Panel
		/// </summary>
		private System.Windows.Forms.Panel panelVideo;
		#endregion
		/// <summary>
		/// Screen Saver Settings
		/// </summary>
		ScreenSaverSettings ScreenSettings;
        /// <summary>
        /// Constructor 1
        /// </summary>
        public ScreenSaverForm(int scrn)
		{
			InitializeComponent();
            ScreenNumber = scrn;
			ScreenSaverSettings ss = new ScreenSaverSettings();
			try
			{
				// Any load error is swallowed, so ss keeps its default-constructed settings and
				// finally assigns it either way.
				ss=ScreenSaverOptions.LoadSettings(ScreenSaverOptions.settingsFile);
			}
			catch{}
			finally
			{
				ScreenSettings = ss;
			}
			
			// SetVideo reads ScreenSettings and panelVideo, so it must follow both
			// InitializeComponent and the settings assignment.
			SetVideo();
			
		}
		/// <summary>
		/// Constructor 2
		/// </summary>
		public ScreenSaverForm(int scrn, ScreenSaverSettings s)
		{
			InitializeComponent();
            ScreenNumber = scrn;
			// No file is read here; s is used as given and must be non-null because SetVideo reads
			// it at once.
			ScreenSettings = s;
			SetVideo();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Video PLay
		/// </summary>
		private void SetVideo()
		{
            // ScreenNumber indexes Screen.AllScreens, and the form takes that monitor's full
            // bounds.
            this.Bounds = Screen.AllScreens[this.ScreenNumber].Bounds;
			this.panelVideo.Bounds = this.ClientRectangle;
			
			// Integer division sizes each cell, so rows and columns must be nonzero: a 1366x768
			// screen with 3 columns and 2 rows gives 455x384 cells, leaving one pixel column at
			// the right uncovered.
			int iHeight = this.Bounds.Height / ScreenSettings.VideoGridRows;
			int iWidth = this.Bounds.Width / ScreenSettings.VideoGridCols;
			Size videoSize = new Size(iWidth,iHeight);
			
			// Arrange video according to the grid size
			for (int row=0; row <= ScreenSettings.VideoGridRows - 1; row++ )
				for (int col=0; col <= ScreenSettings.VideoGridCols - 1; col++)
				{
					// Row 1, column 2 of that grid starts at (910, 384).
					Point videoLocation = new Point(iWidth*col,iHeight*row);
					Rectangle videoBounds = new Rectangle(videoLocation, videoSize);
					
					VideoFrame vf = new VideoFrame();
					vf.Bounds = videoBounds;
					vf.axWindowsMediaPlayer.Top = 0;
					vf.axWindowsMediaPlayer.Left = 0;
					vf.axWindowsMediaPlayer.Size = videoSize;
					vf.axWindowsMediaPlayer.settings.setMode("loop",true);
					vf.axWindowsMediaPlayer.windowlessVideo = true;
					vf.axWindowsMediaPlayer.stretchToFit = ScreenSettings.StretchToFit;
					vf.axWindowsMediaPlayer.settings.volume = ScreenSettings.Volume;
					vf.axWindowsMediaPlayer.settings.setMode("shuffle",ScreenSettings.Shuffle);

					//Mouse and Keyboard Events
					vf.axWindowsMediaPlayer.MouseDownEvent+=new AxMicrosoft.MediaPlayer.Interop._WMPOCXEvents_MouseDownEventHandler(this.axWindowsMediaPlayer_MouseDownEvent);
					vf.axWindowsMediaPlayer.MouseMoveEvent+=new AxMicrosoft.MediaPlayer.Interop._WMPOCXEvents_MouseMoveEventHandler(this.axWindowsMediaPlayer_MouseMoveEvent);
					vf.axWindowsMediaPlayer.KeyDownEvent+=new AxMicrosoft.MediaPlayer.Interop._WMPOCXEvents_KeyDownEventHandler(this.axWindowsMediaPlayer_KeyDownEvent);
					
					// Input reaching either the frame or its player goes to the same close
					// handlers.
					vf.KeyDown+=new KeyEventHandler(this.ScreenSaverForm_KeyDown);
					vf.MouseDown+=new MouseEventHandler(this.OnMouseEvent);
					vf.MouseMove+=new MouseEventHandler(this.OnMouseEvent);

					// Frames are added row by row, and Load numbers their playlists in this order.
					this.panelVideo.Controls.Add(vf);
				}
		}

		private void ScreenSaverForm_Load(object sender, System.EventArgs e)
		{
			//Hide Cursor on start
			Cursor.Hide();
			// Set form always on top
			TopMost = true;

			string PlaylistName = "NORDELOR Video ScreenSaver Playlist";
			string[] listedfiles=null;

			// FileToPlay is a comma-separated list. When it is empty, listedfiles stays null and
			// only folder files are used.
			if (this.ScreenSettings.FileToPlay != String.Empty)
			{
				// Entries are kept exactly as written, including spaces after commas; paths that
				// do not exist are dropped later by File.Exists.
				listedfiles = this.ScreenSettings.FileToPlay.Split(',');
			}
			
			//Get Folder Files and add them to list
			string[] currfiles = GetFolderFiles(this.ScreenSettings.FolderToPlay);
			int iFilesCount=0;
			if (listedfiles!=null)
				iFilesCount+=listedfiles.Length;
			if (currfiles!=null)
				iFilesCount+=currfiles.Length;

			// Either source may be null and then adds nothing: 2 listed and 3 folder files give 5
			// slots, with folder files starting at index 2.
			string[] files = new string[iFilesCount];
	
			int ioffset=0;
			if (listedfiles!=null)
			{
				listedfiles.CopyTo(files,ioffset);
				ioffset=listedfiles.Length;
			}
			if (currfiles!=null)
				currfiles.CopyTo(files,ioffset);

			//Add to playlist
			int iVideo=0;
			foreach(Control ctrl in this.panelVideo.Controls)
			{
				iVideo++;
				// Each frame gets its own playlist, numbered by screen and 1..n in control order, so
				// frames don't share one playlist.
				string currplaylistname = PlaylistName + ScreenNumber + "-" + iVideo;
				string[] playlistfiles;
				// Each frame is shuffled separately, so frames usually play in different orders.
				if (this.ScreenSettings.Shuffle==true)
					playlistfiles = Shuffle(files);
				else
					playlistfiles=files;

				VideoFrame vf = (VideoFrame)ctrl;
				// A playlist of the same name from an earlier run is reused and emptied rather
				// than duplicated.
				IWMPPlaylist pl = vf.axWindowsMediaPlayer.mediaCollection.getByName(currplaylistname);
				
				if (pl != null)
				{
					pl.clear();
				}
				else
					pl = vf.axWindowsMediaPlayer.playlistCollection.newPlaylist(currplaylistname);
				
				for (int iFile = 0; iFile <= playlistfiles.Length - 1; iFile++)
				{
					// Missing files are skipped, so a playlist can end up empty.
					if (File.Exists(playlistfiles[iFile]))
					{
						IWMPMedia media = vf.axWindowsMediaPlayer.newMedia(playlistfiles[iFile]);
						pl.appendItem(media);
					}
				}		
				vf.axWindowsMediaPlayer.currentPlaylist = pl;
			}

			// Play
			foreach (Control ctrl in this.panelVideo.Controls)
			{
				VideoFrame vf = (VideoFrame)ctrl;
				// Playback starts only after every frame has its playlist.
				vf.axWindowsMediaPlayer.Ctlcontrols.play();
			}
		}
	
		#region Keyboard
		private void ScreenSaverForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.CloseForm();
		}
		#endregion

		private void InitializeComponent()
		{
			this.panelVideo = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// panelVideo
			// 
			this.panelVideo.Location = new System.Drawing.Point(8, 16);
			this.panelVideo.Name = "panelVideo";
			this.panelVideo.Size = new System.Drawing.Size(280, 248);
			this.panelVideo.TabIndex = 0;
			// 
			// ScreenSaverForm
			// 
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Controls.Add(this.panelVideo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ScreenSaverForm";
			this.Text = "ScreenSaver";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ScreenSaverForm_KeyDown);
			this.Load += new System.EventHandler(this.ScreenSaverForm_Load);
			this.Closed += new System.EventHandler(this.ScreenSaverForm_Closed);
			this.ResumeLayout(false);

		}

		private void CloseForm()
		{
			this.Close();
		}

		private void ScreenSaverForm_Closed(object sender, System.EventArgs e)
		{
			// Undoes the Cursor.Hide in Load.
			Cursor.Show();
		}

		/// <summary>
		/// Shared, so shuffles in a row differ
		/// </summary>
		static Random random = new Random();
		/// <summary>
		/// Draws random indices and keeps only unused ones until every slot is filled, so the
		/// result is a permutation and the input is left unchanged. For example, with three items
		/// the draws 2, 2, 0, 1 give list[2], list[0], list[1]. An empty list returns an empty
		/// array.
		/// </summary>
		public string[] Shuffle (string[] list)
		{
			string[] final = new string[list.Length];
			bool[] tracker= new bool[list.Length];
	
			for (int i = 0; i < list.Length; i++)
			{
				tracker[i]=false;
			}
	
			int rndroll;
			int x=0;
	
			while (x < list.Length)
			{
				rndroll = random.Next(0, list.Length);
				if (!tracker[rndroll])
				{
					final[x] = list[rndroll];
					tracker[rndroll] = true;
					x = x + 1;
				}
			}       
			return final;
		}
		private void axWindowsMediaPlayer_KeyDownEvent(object sender, AxMicrosoft.MediaPlayer.Interop._WMPOCXEvents_KeyDownEvent e)
		{
			// Any key in a player closes the form.
			this.CloseForm();
		}

		private void axWindowsMediaPlayer_MouseDownEvent(object sender, AxMicrosoft.MediaPlayer.Interop._WMPOCXEvents_MouseDownEvent e)
		{
			this.OnMouse(new Point(e.fX, e.fY), true);
		}

		private void axWindowsMediaPlayer_MouseMoveEvent(object sender, AxMicrosoft.MediaPlayer.Interop._WMPOCXEvents_MouseMoveEvent e)
		{
			this.OnMouse(new Point(e.fX, e.fY), false);
		}

		private void OnMouseEvent(object sender, MouseEventArgs e)
		{
			// Move events report zero clicks, so only presses count as clicks.
			this.OnMouse(e.Location, e.Clicks > 0);
		}

		/// <summary>
		/// The first mouse event only records the position; a later move elsewhere, or a click,
		/// closes the form.
		/// </summary>
		private void OnMouse(Point p, bool click)
		{
			// IsEmpty is true at (0,0), so the first event and any event exactly at (0,0) only
			// record the position.
			if (!MouseXY.IsEmpty && (click || MouseXY != p))
				this.CloseForm();
			MouseXY = p;
		}

		/// <summary>
		/// Returns null when the path does not exist; otherwise it returns the full paths of the
		/// folder's top-level files of every type.
		/// </summary>
		private string[] GetFolderFiles(string path)
		{
			string[] currfiles = null;
				
			if (System.IO.Directory.Exists(path))
			{
				System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(path);
				if (dirInfo.Exists)
				{
					System.IO.FileInfo[] files = dirInfo.GetFiles();
					currfiles = new string[files.Length];
					for (int i=0; i<files.Length;i++)
					{
						currfiles[i]=files[i].FullName;
					}
				}
			}
			return currfiles;
		}
	}
}
