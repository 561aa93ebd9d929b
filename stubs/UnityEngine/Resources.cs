// Engine stand-in (UnityEngine.Resources, TextAsset): Resources.Load answers what the host registered
// (Host.RegisterResource); a typed load of missing art gives a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The registered object, or null (Unity's answer for a missing path).</summary>
		public static Object Load(string path)
		{
			Object o;
			return Host.resources.TryGetValue(path, out o) ? o : null;
		}

		/// <summary>The registered object if it is of the type; otherwise a blank placeholder of the type (one per path),
		/// except for GameObjects and components, which only the host can make (null then).</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			if (o != null && systemTypeInstance.IsInstanceOfType(o)) return o;
			if (typeof(GameObject).IsAssignableFrom(systemTypeInstance) || typeof(Component).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsAbstract) return null;
			string key = systemTypeInstance.FullName + ":" + path;
			if (!placeholders.TryGetValue(key, out o))
			{
				try { o = (Object)Activator.CreateInstance(systemTypeInstance, true); }
				catch (MissingMethodException) { o = (Object)RuntimeHelpers.GetUninitializedObject(systemTypeInstance); }
				o.name = Path.GetFileName(path);
				placeholders[key] = o;
			}
			return o;
		}

		/// <summary>Nothing to unload: an operation that is already done.</summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { _isDone = true, _progress = 1f }; }
	}

	public class TextAsset : Object
	{
		readonly byte[] _bytes;

		public TextAsset() : this(new byte[0]) { }
		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }
		public TextAsset(byte[] bytes) { _bytes = bytes; }

		/// <summary>For the host: the file's content, named after the file without its extension (as Unity names assets).</summary>
		public static TextAsset FromFile(string path)
		{
			return new TextAsset(File.ReadAllBytes(path)) { name = Path.GetFileNameWithoutExtension(path) };
		}

		public string text
		{
			get
			{
				int skip = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(_bytes, skip, _bytes.Length - skip);
			}
		}

		public override string ToString() { return text; }
	}
}
