namespace AviScreenSaver
{
	/// <summary>
	/// Screen Saver settings, saved as XML by ScreenSaverOptions
	/// </summary>
	public class ScreenSaverSettings
	{
		/// <summary>
		/// Comma-separated list of files to play
		/// </summary>
		public string FileToPlay = "";
		public string FolderToPlay = "";
		public int VideoGridRows = 1;
		public int VideoGridCols = 1;
		public bool StretchToFit;
		public int Volume = 50;
		public bool Shuffle;
	}
}
