/*
 * Provides extension helpers built on BinaryFormatter: a deep clone through an in-memory round
 * trip, and DES-encrypted saving and loading to files or byte arrays. The encrypted helpers share
 * one static key and IV. Wrappers under persistentDataPath name the file after the type. The rest
 * are raw char-to-byte conversion and an enum description lookup. The static constructor sets the
 * key strings and an environment variable before any of these methods can run.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;

using UnityEngine;

public static class ExtensionMethods
{
	static string desKeyString;
	static string desIVString;

	/// <summary>
	/// The runtime runs this once, before the first member of the class is used, so the variable is
	/// in place before any formatter here is created.
	/// </summary>
	static ExtensionMethods()
	{
		// The key and IV strings are turned into bytes with ASCII encoding, and DES needs each to
		// come out at exactly 8 bytes.
		desKeyString = "KEY_HERE";
		desIVString = "IV__HERE";
		Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
	}

	#region Serializing/Deserializing methods region
	/// <summary>
	/// Every object in the graph must be marked serializable, or Serialize throws. The clone is not
	/// encrypted, and the stream is rewound to position 0 so that Deserialize reads what was just
	/// written.
	/// </summary>
	public static T DeepClone<T>(this T a)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Serialize(stream, a);
			stream.Position = 0;
			return (T)formatter.Deserialize(stream);
		}
	}

	/// <summary>
	/// FileMode.Create overwrites any existing file. The crypto stream is disposed before the file
	/// stream, which writes the padded final block before the file closes.
	/// </summary>
	public static void SerializeToFile<T>(this T a, string path)
	{
		DESCryptoServiceProvider cryptic = new DESCryptoServiceProvider();
		using (FileStream stream = File.Open(path, FileMode.Create))
		using (Stream cryptoStream =
			new CryptoStream(stream, cryptic.CreateEncryptor(Encoding.ASCII.GetBytes(desKeyString),
			                                                 Encoding.ASCII.GetBytes(desIVString)), 
			                 CryptoStreamMode.Write))
		{
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Serialize(cryptoStream, a);
			
		}
	}

	/// <summary>
	/// The value of a is ignored, and the method returns a new object read from path rather than
	/// filling a.
	/// </summary>
	public static T DeserializeFromFile<T>( this T a, string path)
	{
		return DeserializeFromFile<T>(path);
	}

	public static byte[] SerializeToBytes<T>(this T a)
	{
		DESCryptoServiceProvider cryptic = new DESCryptoServiceProvider();
		byte[] data;
		using (MemoryStream stream = new MemoryStream())
		using (Stream cryptoStream =
			new CryptoStream(stream, cryptic.CreateEncryptor(Encoding.ASCII.GetBytes(desKeyString),
			                                                 Encoding.ASCII.GetBytes(desIVString)), 
			                 CryptoStreamMode.Write))
		{
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Serialize(cryptoStream, a);
			((CryptoStream)cryptoStream).FlushFinalBlock();
			data = stream.ToArray();	
		}
		
		return data;
	}

	/// <summary>
	/// This is not an extension method. The bytes must come from SerializeToBytes with the same key
	/// and IV, otherwise decryption or deserialization throws.
	/// </summary>
	public static T DeserializeFromBytes<T>(byte[] bytes)
	{
		DESCryptoServiceProvider cryptic = new DESCryptoServiceProvider();
		using (MemoryStream stream = new MemoryStream(bytes))
		using (Stream cryptoStream =
			new CryptoStream(stream, cryptic.CreateDecryptor(Encoding.ASCII.GetBytes(desKeyString),
			                                                 Encoding.ASCII.GetBytes(desIVString)), 
			                 CryptoStreamMode.Read))
		{
			BinaryFormatter formatter = new BinaryFormatter();
			return (T)formatter.Deserialize(cryptoStream);
		}
	}



	/// <summary>
	/// Copies the raw UTF-16 code units with no text encoding, two bytes per char, so "ab" becomes
	/// 4 bytes.
	/// </summary>
	public static byte[] GetBytes(string str)
	{
      byte[] bytes = new byte[str.Length * sizeof(char)];
      System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
      return bytes;
    }
	
	public static string GetString(byte[] bytes)
	{
		// An odd-length input, such as 5 bytes, gives a 2-char array, and BlockCopy then throws
		// because 5 bytes exceed its 4-byte size.
		char[] chars = new char[bytes.Length / sizeof(char)];
		System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
		return new string(chars);
	}

	
	public static T DeserializeFromFile<T>(string path)
	{

		DESCryptoServiceProvider cryptic = new DESCryptoServiceProvider();
		// FileMode.Open throws if the file does not exist.
		using (FileStream stream = File.Open(path, FileMode.Open))
		using (Stream cryptoStream =
			new CryptoStream(stream, cryptic.CreateDecryptor(Encoding.ASCII.GetBytes(desKeyString), 
			                                                 Encoding.ASCII.GetBytes(desIVString)),
			                 CryptoStreamMode.Read))
		{
			BinaryFormatter formatter = new BinaryFormatter();
			return (T)formatter.Deserialize(cryptoStream);
		}
	}

	/// <summary>
	/// The default file name is the compile-time type name. An object saved through a base-typed
	/// variable is stored under the base type's name.
	/// </summary>
	public static void SaveToPersistentDataPath<T>(this T obj, string fileName = "")
	{
		if (String.IsNullOrEmpty(fileName)) 
		{
			fileName = typeof(T).Name;
		}

		string path = Application.persistentDataPath + "/" + fileName;
		obj.SerializeToFile(path);
	}

	public static T DeserializeFromPersistentDataPath<T>(string fileName = "" )
	{
		T result = default(T);
		if (String.IsNullOrEmpty(fileName)) 
		{
			fileName = typeof(T).Name;
		}

		string path = Application.persistentDataPath + "/" + fileName;
		// Any failure, whether a missing file, corrupt data or a wrong key, is swallowed. The
		// caller gets default(T), which is null for classes, and must check for it.
		try
		{
			result = ExtensionMethods.DeserializeFromFile<T>(path);
		}
		catch (System.Exception)
		{
		}
		return result;
	}
	#endregion

	/// <summary>
	/// Finds the enum field whose name matches ToString and returns its first DescriptionAttribute
	/// text, or null when there is none. An undefined value or a flag combination has no matching
	/// field, so GetField returns null and the next line throws.
	/// </summary>
	public static string ToDescription(this Enum value)
	{
		Type type = value.GetType();
		var fieldInfo = type.GetField(value.ToString());

		var attributes = fieldInfo.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false)
			as System.ComponentModel.DescriptionAttribute[];

		return attributes.Length > 0 ? attributes[0].Description : null;
	}
}
