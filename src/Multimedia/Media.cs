/*
 * Wraps the Windows MCI string interface in winmm.dll, which controls media devices through text
 * commands. Each MediaFile takes a unique alias from a shared counter and sends its subclass's
 * open command from the base constructor. Later commands refer to the file by that alias, and any
 * nonzero MCI result raises MediaException. SoundFile opens the file as MPEGVideo and then
 * switches its time format to milliseconds.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace AviScreenSaver.Multimedia {
	public class MediaException : Exception {
		public MediaException (string Message)
			: base(Message) {}

		public MediaException ()
			: base("An error occured while accessing the media file.") {}

		public override string ToString() {
			return "MediaException: " + Message + " " + StackTrace;
		}
	}

	public abstract class MediaFile {
		[DllImport("winmm.dll")]
		static extern int mciSendString(string command, StringBuilder returnValue, int returnLength, IntPtr callback);

		static int opened;
		public readonly string File, Alias;

		protected MediaFile (string file) {
			File = file;
			// opened is shared by all instances and incremented before use, so the first alias is
			// "media1", the next "media2".
			Alias = "media" + ++opened;
			// This calls the override before the subclass constructor body runs, so GetOpenString
			// may rely only on File and Alias.
			Send(GetOpenString());
		}

		protected string TimeFormat {
			set { Send("SET " + Alias + " TIME FORMAT " + value); }
		}

		void Send(string command) {
			if (mciSendString(command, null, 0, IntPtr.Zero) != 0)
				throw new MediaException();
		}

		protected abstract string GetOpenString();
	}

	public class SoundFile : MediaFile {
		public SoundFile (string file)
			: base(file) {
			// This runs after the base constructor has already opened the file, so the alias
			// exists.
			TimeFormat = "ms";
		}

		protected override string GetOpenString() {
			return "OPEN " + File + " TYPE MPEGVideo ALIAS " + Alias;
		}
	}
}
