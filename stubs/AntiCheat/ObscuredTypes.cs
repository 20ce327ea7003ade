// Stand-in for CodeStage Anti-Cheat's obscured types: ObscuredInt holds the plain value, ObscuredPrefs keeps its keys in PlayerPrefs.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// Unlike the Anti-Cheat Toolkit's ObscuredInt, nothing is encrypted in memory.
	/// </summary>
	public struct ObscuredInt
	{
		private int iValue;

		public ObscuredInt(int value)
		{
			iValue = value;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.iValue;
		}

		public static ObscuredInt operator ++(ObscuredInt value)
		{
			return new ObscuredInt(value.iValue + 1);
		}

		public override string ToString()
		{
			return iValue.ToString();
		}
	}

	/// <summary>
	/// Unlike the toolkit's ObscuredPrefs, values reach PlayerPrefs unencrypted.
	/// </summary>
	public static class ObscuredPrefs
	{
		public static int GetInt(string key, int defaultValue = 0)
		{
			return PlayerPrefs.GetInt(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return PlayerPrefs.GetString(key, defaultValue);
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}

		public static bool HasKey(string key)
		{
			return PlayerPrefs.HasKey(key);
		}

		public static void DeleteKey(string key)
		{
			PlayerPrefs.DeleteKey(key);
		}

		public static void DeleteAll()
		{
			PlayerPrefs.DeleteAll();
		}
	}
}
