using System;

namespace AviScreenSaver.Multimedia {
	public class MediaException : Exception {
		public MediaException (string Message)
			: base(Message) {}

		public MediaException ()
			: base("An error occured while accessing the media file.") {}

		public override string ToString() {
			// The stack trace is included so the text alone locates the failure.
			return "MediaException: " + Message + " " + StackTrace;
		}
	}

	public class SoundFile : MediaFile {
		public SoundFile (string file)
			: base(file) {
			TimeFormat = "ms";
		}

		protected override string GetOpenString() {
			// Opens the file through the MCI MPEGVideo device under Alias, which later commands
			// refer to.
			return "OPEN " + File + " TYPE MPEGVideo ALIAS " + Alias;
		}
	}
}
