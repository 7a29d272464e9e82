/*
 * xUnit tests that build the forms in-process and drive them directly. Every test writes under one
 * temporary directory made per run. ShowSaver points the static ScreenSaverOptions.settingsFile
 * there, writes or removes the settings, then opens a ScreenSaverForm and returns the VideoFrames
 * inside its panelVideo control. Raise calls Control's protected On* handlers by reflection to
 * stand in for real keyboard and mouse input.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using AviScreenSaver;
using AviScreenSaver.Multimedia;
using Xunit;

public class Tests
{
	/// <summary>
	/// Creating the folder subdirectory also creates its GUID-named parent. Parent then yields that
	/// parent, and the trailing slash lets file names be appended directly.
	/// </summary>
	static readonly string dir = Directory.CreateDirectory(Path.GetTempPath() + Guid.NewGuid() + "/folder").Parent.FullName + "/";

	static string NewFile(string name)
	{
		File.WriteAllText(dir + name, "x");
		return dir + name;
	}

	static VideoFrame[] ShowSaver(ScreenSaverSettings settings, out ScreenSaverForm form)
	{
		ScreenSaverOptions.settingsFile = dir + "saver.xml";
		// Removing the file means a null argument leaves no settings at all, so the form falls
		// back to the defaults.
		File.Delete(ScreenSaverOptions.settingsFile);
		if (settings != null)
			using (FileStream fs = File.Create(ScreenSaverOptions.settingsFile))
				new XmlSerializer(typeof(ScreenSaverSettings)).Serialize(fs, settings);
		form = new ScreenSaverForm(0);
		form.Show();
		return form.Controls["panelVideo"].Controls.Cast<VideoFrame>().ToArray();
	}

	static void Raise(Control control, string method, EventArgs e) =>
		typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });

	[Fact]
	public void SaverTilesTheScreenWithPlayersOfListedThenFolderFilesAndAKeyClosesIt()
	{
		NewFile("folder/a.avi");
		NewFile("folder/b.avi");
		// The expected order is the listed file first, then the folder's files. missing.avi is
		// left out because it does not exist.
		string[] expected = new[] { NewFile("listed.avi") }.Concat(Directory.GetFiles(dir + "folder")).ToArray();
		ScreenSaverSettings settings = new ScreenSaverSettings { FileToPlay = expected[0] + "," + dir + "missing.avi", FolderToPlay = dir + "folder", VideoGridRows = 2, VideoGridCols = 3 };
		// A second run confirms that the playlists do not grow, even though the stub's static
		// library outlives the first form.
		for (int run = 0; run < 2; run++)
		{
			VideoFrame[] frames = ShowSaver(settings, out ScreenSaverForm form);
			Rectangle screen = Screen.AllScreens[0].Bounds;
			Assert.Equal(screen, form.Bounds);
			// Integer division sets the cell size. For example, a 1920 by 1080 screen split into 3
			// columns and 2 rows gives 640 by 540 cells, and frame 4 sits at column 4 % 3 = 1, row
			// 4 / 3 = 1, which is (640, 540).
			Size cell = new Size(screen.Width / 3, screen.Height / 2);
			Assert.Equal(6, frames.Length);
			for (int i = 0; i < 6; i++)
			{
				Assert.Equal(new Rectangle(new Point(i % 3 * cell.Width, i / 3 * cell.Height), cell), frames[i].Bounds);
				var playlist = frames[i].axWindowsMediaPlayer.currentPlaylist;
				// Every frame gets the whole list, not a share of it.
				Assert.Equal(expected, Enumerable.Range(0, playlist.count).Select(n => playlist.get_Item(n).sourceURL));
			}
			Raise(frames[5].axWindowsMediaPlayer, "OnKeyDown", new KeyEventArgs(Keys.A));
			Assert.True(form.IsDisposed);
		}
	}

	[Fact]
	public void ShuffleReturnsAPermutationAndLeavesTheInputUnchanged()
	{
		string[] list = { "a", "b", "c" };
		// Sorting the result and matching it to the input proves a permutation. The next assert
		// proves the input array was not reordered in place.
		Assert.Equal(list, new ScreenSaverForm(0, new ScreenSaverSettings()).Shuffle(list).OrderBy(s => s));
		Assert.Equal(new[] { "a", "b", "c" }, list);
	}

	[Theory]
	[InlineData("OnMouseMove", 0, 5, false)]
	[InlineData("OnMouseMove", 0, 6, true)]
	[InlineData("OnMouseDown", 1, 5, true)]
	public void MouseClosesTheSaverOnAMoveElsewhereOrAClickAfterTheFirstEvent(string method, int clicks, int x, bool closes)
	{
		// With no settings file the grid is 1 by 1, so exactly one frame is expected.
		Control player = Assert.Single(ShowSaver(null, out ScreenSaverForm form)).axWindowsMediaPlayer;
		// The first move sets the reference point (5, 5) and must not close the saver.
		Raise(player, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0));
		Assert.False(form.IsDisposed);
		Raise(player, method, new MouseEventArgs(MouseButtons.Left, clicks, x, 5, 0));
		Assert.Equal(closes, form.IsDisposed);
		form.Dispose();
	}

	[Fact]
	public void DialogOkSavesTheControlsAndCancelLeavesTheFileAlone()
	{
		// The folder does not exist yet, so the OK click must create it.
		ScreenSaverOptions.settingsFile = dir + "new folder/options.xml";
		ScreenSaverOptions dialog = new ScreenSaverOptions(IntPtr.Zero);
		dialog.Show();
		dialog.Controls["textBoxFiles"].Text = "a.avi,b.avi";
		dialog.Controls["textBoxFolder"].Text = dir;
		((NumericUpDown)dialog.Controls["numericRows"]).Value = 2;
		((NumericUpDown)dialog.Controls["numericCols"]).Value = 3;
		((NumericUpDown)dialog.Controls["numericVolume"]).Value = 30;
		((CheckBox)dialog.Controls["checkBoxStretch"]).Checked = true;
		((CheckBox)dialog.Controls["checkBoxShuffle"]).Checked = true;
		((Button)dialog.Controls["buttonOK"]).PerformClick();
		ScreenSaverSettings s = ScreenSaverOptions.LoadSettings(ScreenSaverOptions.settingsFile);
		Assert.Equal(new object[] { "a.avi,b.avi", dir, 2, 3, 30, true, true }, new object[] { s.FileToPlay, s.FolderToPlay, s.VideoGridRows, s.VideoGridCols, s.Volume, s.StretchToFit, s.Shuffle });

		// These bytes let the test prove that Cancel, even after an edit, writes nothing.
		byte[] saved = File.ReadAllBytes(ScreenSaverOptions.settingsFile);
		dialog = new ScreenSaverOptions(IntPtr.Zero);
		dialog.Show();
		Assert.Equal("a.avi,b.avi", dialog.Controls["textBoxFiles"].Text);
		dialog.Controls["textBoxFiles"].Text = "";
		((Button)dialog.Controls["buttonCancel"]).PerformClick();
		Assert.Equal(saved, File.ReadAllBytes(ScreenSaverOptions.settingsFile));
	}

	[Fact]
	public void SplashOpensInsideTheWindowWhoseHandleItIsGiven()
	{
		Form host = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(100, 80) };
		host.Show();
		Splash splash = new Splash(host.Handle);
		splash.Show();
		// Matching client origins in screen coordinates shows the splash sits at 0,0 inside the
		// host.
		Assert.Equal(host.PointToScreen(Point.Empty), splash.PointToScreen(Point.Empty));
		host.Dispose();
	}

	[Fact]
	public void SoundFileOpensEachExistingFileUnderItsOwnAliasAndAMissingOneThrows()
	{
		// Two files open at once must get different aliases, and a missing path must throw
		// MediaException from the constructor.
		Assert.NotEqual(new SoundFile(NewFile("a.wav")).Alias, new SoundFile(NewFile("b.wav")).Alias);
		Assert.Throws<MediaException>(() => new SoundFile(dir + "missing.wav"));
	}
}
