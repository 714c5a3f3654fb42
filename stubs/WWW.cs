// Stand-in for Unity's WWW download and the download server, which can't be had: a request for
// the code's download address is answered from the folder server_folder (the host's --server),
// after `frames` frames of the host's clock; a file the folder lacks, or any other address,
// answers with an error.
using System;
using System.IO;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		public const string download_address = "http://downloads.example/apk_files/AD01070010/";
		static public string server_folder = "examples/server";
		const int frames = 3;

		public string url;
		float start;
		bool done;
		string err;
		byte[] data;

		public WWW(string url)
		{
			this.url = url;
			start = Time.time;
		}

		public float progress
		{
			get { return Math.Min(1f, (Time.time - start) * 60f / frames); }
		}

		public bool isDone
		{
			get
			{
				if (!done && progress >= 1f)
				{
					done = true;
					answer();
				}
				return done;
			}
		}

		public string error
		{
			get { return isDone ? err : null; }
		}

		public byte[] bytes
		{
			get { return isDone ? data : null; }
		}

		void answer()
		{
			if (!url.StartsWith(download_address))
			{
				err = "Couldn't resolve host";
				return;
			}
			try
			{
				data = File.ReadAllBytes(Path.Combine(server_folder, url.Substring(download_address.Length)));
			}
			catch (Exception)
			{
				err = "404 Not Found";
			}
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
