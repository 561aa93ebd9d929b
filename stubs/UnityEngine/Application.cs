// Engine stand-in (UnityEngine.Application): scene loading through the host's scene builders, a persistentDataPath the
// host chooses, OpenURL/Quit recorded in Host, and CaptureScreenshot writing a blank PNG of Screen's size.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		static string _persistentDataPath = Path.Combine(Path.GetTempPath(), "EndlessRace");
		static string madePath;

		/// <summary>Set by the host (the start's setting, or a test's temporary folder); made if missing.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (madePath != _persistentDataPath) { Directory.CreateDirectory(_persistentDataPath); madePath = _persistentDataPath; }
				return _persistentDataPath;
			}
			set { _persistentDataPath = value; }
		}

		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		static Application() { loadedLevelName = ""; }

		/// <summary>Loads the scene the host registered under that name (see Host.RequestLoad for when).</summary>
		public static void LoadLevel(string name) { Host.RequestLoad(name, null); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Host.RequestLoad(name, op);
			return op;
		}

		public static void OpenURL(string url) { Host.OpenedURLs.Add(url); }
		public static void Quit() { Host.QuitRequests++; }

		/// <summary>Writes a blank (black) PNG of Screen.width x Screen.height under persistentDataPath.</summary>
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(path, BlankPng(Screen.width, Screen.height));
		}

		static byte[] BlankPng(int width, int height)
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, (uint)width);
			BigEndian(ihdr, 4, (uint)height);
			ihdr[8] = 8; // bit depth
			ihdr[9] = 2; // colour type RGB
			Chunk(png, "IHDR", ihdr);
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + width * 3]; // filter byte 0, then black pixels
				for (int y = 0; y < height; y++) zs.Write(row, 0, row.Length);
			}
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, (uint)data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = Crc(0xFFFFFFFFu, head, 4, 4);
			crc = Crc(crc, data, 0, data.Length) ^ 0xFFFFFFFFu;
			byte[] c = new byte[4];
			BigEndian(c, 0, crc);
			s.Write(c, 0, 4);
		}

		static uint Crc(uint crc, byte[] b, int start, int count)
		{
			for (int i = start; i < start + count; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			}
			return crc;
		}

		static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}
	}
}
