using System;

namespace UnityEngine
{
	// Stand-in for Unity's WWW download. The download server can't be had: a request is answered
	// from the folder named by WWW.server_folder for the code's download address (issue 3).
	public class WWW : IDisposable
	{
		public string url;
		public string error;
		public byte[] bytes;
		public bool isDone;
		public float progress;

		public WWW(string url)
		{
			this.url = url;
		}

		public void Dispose()
		{
		}

		static public string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s);
		}
	}
}
