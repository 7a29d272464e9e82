/*
 * Wraps one Windows Media Player control, created in the constructor and public so callers drive
 * it directly.
 */
namespace AviScreenSaver
{
	/// <summary>
	/// One cell of the video grid, holding its player
	/// </summary>
	public class VideoFrame : System.Windows.Forms.UserControl
	{
		public AxMicrosoft.MediaPlayer.Interop.AxWindowsMediaPlayer axWindowsMediaPlayer;

		public VideoFrame()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.axWindowsMediaPlayer = new AxMicrosoft.MediaPlayer.Interop.AxWindowsMediaPlayer();
			this.SuspendLayout();
			this.axWindowsMediaPlayer.Name = "axWindowsMediaPlayer";
			this.Controls.Add(this.axWindowsMediaPlayer);
			this.Name = "VideoFrame";
			this.ResumeLayout(false);
		}
	}
}
