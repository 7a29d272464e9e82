// Stand-in for Windows Media Player's ActiveX control (COM): the members ScreenSaverForm calls.
// A playing player draws its file's name. One playlist library serves all; setMode does nothing.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.MediaPlayer.Interop;

namespace Microsoft.MediaPlayer.Interop
{
	public interface IWMPMedia
	{
		string sourceURL { get; }
	}

	public interface IWMPPlaylist
	{
		int count { get; }
		IWMPMedia get_Item(int index);
		void clear();
		void appendItem(IWMPMedia item);
	}

	class Media : IWMPMedia
	{
		public string sourceURL { get; set; }
	}

	class Playlist : List<IWMPMedia>, IWMPPlaylist
	{
		public int count => Count;
		public IWMPMedia get_Item(int index) => this[index];
		public void clear() => Clear();
		public void appendItem(IWMPMedia item) => Add(item);
	}

	public class WMPLibrary
	{
		readonly Dictionary<string, IWMPPlaylist> playlists = new Dictionary<string, IWMPPlaylist>();

		/// <summary>
		/// A name that was never created gives null here, whereas the real control's getByName
		/// returns a playlist array (IWMPPlaylistArray).
		/// </summary>
		public IWMPPlaylist getByName(string name)
		{
			playlists.TryGetValue(name, out IWMPPlaylist playlist);
			return playlist;
		}

		public IWMPPlaylist newPlaylist(string name) => playlists[name] = new Playlist();
	}

	public class WMPSettings
	{
		public int volume;

		public void setMode(string mode, bool value) {}
	}
}

namespace AxMicrosoft.MediaPlayer.Interop
{
	public class _WMPOCXEvents_MouseDownEvent
	{
		/// <summary>
		/// Only the position is carried; the real control's mouse events also give nButton and
		/// nShiftState.
		/// </summary>
		public int fX, fY;
	}

	public class _WMPOCXEvents_MouseMoveEvent : _WMPOCXEvents_MouseDownEvent {}

	/// <summary>
	/// Carries no key data, unlike the real event, which has nKeyCode and nShiftState.
	/// </summary>
	public class _WMPOCXEvents_KeyDownEvent {}

	public delegate void _WMPOCXEvents_MouseDownEventHandler(object sender, _WMPOCXEvents_MouseDownEvent e);
	public delegate void _WMPOCXEvents_MouseMoveEventHandler(object sender, _WMPOCXEvents_MouseMoveEvent e);
	public delegate void _WMPOCXEvents_KeyDownEventHandler(object sender, _WMPOCXEvents_KeyDownEvent e);

	public class AxWindowsMediaPlayer : Control
	{
		static readonly WMPLibrary library = new WMPLibrary();
		public readonly WMPSettings settings = new WMPSettings();
		public bool windowlessVideo, stretchToFit, playing;
		public IWMPPlaylist currentPlaylist;

		public event _WMPOCXEvents_MouseDownEventHandler MouseDownEvent;
		public event _WMPOCXEvents_MouseMoveEventHandler MouseMoveEvent;
		public event _WMPOCXEvents_KeyDownEventHandler KeyDownEvent;

		public WMPLibrary mediaCollection => library;
		public WMPLibrary playlistCollection => library;
		public AxWindowsMediaPlayer Ctlcontrols => this;

		public IWMPMedia newMedia(string path) => new Media { sourceURL = path };

		public void play()
		{
			playing = true;
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e) => MouseDownEvent?.Invoke(this, new _WMPOCXEvents_MouseDownEvent { fX = e.X, fY = e.Y });
		protected override void OnMouseMove(MouseEventArgs e) => MouseMoveEvent?.Invoke(this, new _WMPOCXEvents_MouseMoveEvent { fX = e.X, fY = e.Y });
		protected override void OnKeyDown(KeyEventArgs e) => KeyDownEvent?.Invoke(this, new _WMPOCXEvents_KeyDownEvent());

		protected override void OnPaint(PaintEventArgs e)
		{
			if (playing && currentPlaylist?.count > 0)
				TextRenderer.DrawText(e.Graphics, Path.GetFileName(currentPlaylist.get_Item(0).sourceURL), Font, ClientRectangle, Color.White);
		}
	}
}
