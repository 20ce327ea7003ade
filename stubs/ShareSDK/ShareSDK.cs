// Stand-in for ShareSDK's Unity plugin: a share is reported done (Success) to the result handler with the content given.
using System.Collections;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
	public enum ResponseState
	{
		Success,
		Fail,
		Cancel
	}

	public enum PlatformType
	{
		Any = 0
	}

	public enum ContentType
	{
		News = 2
	}

	public enum MenuArrowDirection
	{
		Up
	}

	public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

	public class ShareSDK
	{
		private static string strCallbackObjectName = string.Empty;

		public static void setCallbackObjectName(string objectName)
		{
			strCallbackObjectName = objectName;
		}

		public static void open(string appKey)
		{
			Debug.Log("ShareSDK.open " + appKey);
		}

		public static void showShareMenu(PlatformType[] types, Hashtable content, int x, int y, MenuArrowDirection direction, ShareResultEvent resultHandler)
		{
			Debug.Log("ShareSDK.showShareMenu (" + strCallbackObjectName + ") " + MiniJSON.jsonEncode(content));
			if (resultHandler != null)
			{
				resultHandler(ResponseState.Success, PlatformType.Any, content, null, true);
			}
		}
	}

	public class MiniJSON
	{
		public static string jsonEncode(object json)
		{
			StringBuilder builder = new StringBuilder();
			Encode(json, builder);
			return builder.ToString();
		}

		private static void Encode(object value, StringBuilder builder)
		{
			if (value == null)
			{
				builder.Append("null");
			}
			else if (value is string)
			{
				builder.Append('"');
				foreach (char c in (string)value)
				{
					switch (c)
					{
						case '"': builder.Append("\\\""); break;
						case '\\': builder.Append("\\\\"); break;
						case '\n': builder.Append("\\n"); break;
						case '\r': builder.Append("\\r"); break;
						case '\t': builder.Append("\\t"); break;
						default:
							if (c < ' ')
							{
								builder.Append("\\u").Append(((int)c).ToString("x4"));
							}
							else
							{
								builder.Append(c);
							}
							break;
					}
				}
				builder.Append('"');
			}
			else if (value is bool)
			{
				builder.Append((bool)value ? "true" : "false");
			}
			else if (value is IDictionary)
			{
				builder.Append('{');
				bool bFirst = true;
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					if (!bFirst)
					{
						builder.Append(',');
					}
					Encode(entry.Key.ToString(), builder);
					builder.Append(':');
					Encode(entry.Value, builder);
					bFirst = false;
				}
				builder.Append('}');
			}
			else if (value is IEnumerable)
			{
				builder.Append('[');
				bool bFirst = true;
				foreach (object item in (IEnumerable)value)
				{
					if (!bFirst)
					{
						builder.Append(',');
					}
					Encode(item, builder);
					bFirst = false;
				}
				builder.Append(']');
			}
			else if (value is System.IConvertible && !(value is char) && !(value is System.Enum))
			{
				builder.Append(System.Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			else
			{
				Encode(value.ToString(), builder);
			}
		}
	}
}
