// Stand-in for Unity's WWW (UnityEngine): file:// URLs are read at once; any other URL is an error (no network).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		byte[] m_Bytes = new byte[0];

		public WWW(string url)
		{
			this.url = url;
			if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = Uri.UnescapeDataString(url.Substring("file://".Length));
				if (File.Exists(path))
					m_Bytes = File.ReadAllBytes(path);
				else
					error = "Couldn't open file " + path;
			}
			else
			{
				error = "Cannot connect to destination host (" + url + ")";
			}
		}

		public string url { get; private set; }

		public string error { get; private set; }

		/// <summary>
		/// Always true; Unity's stays false until the download finishes.
		/// </summary>
		public bool isDone
		{
			get { return true; }
		}

		public float progress
		{
			get { return 1f; }
		}

		public byte[] bytes
		{
			get { return m_Bytes; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(m_Bytes); }
		}

		public void Dispose()
		{
		}
	}
}
