// Stands in for Prime31's Utils: logObject writes an object, list or dictionary to the log.
using System.Collections;
using System.Text;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			StringBuilder sb = new StringBuilder();
			Append(sb, obj);
			UnityEngine.Debug.Log(sb.ToString());
		}

		private static void Append(StringBuilder sb, object obj)
		{
			if (obj == null || obj is string)
			{
				sb.Append(obj ?? "null");
			}
			else if (obj is IDictionary)
			{
				sb.Append('{');
				string strSep = string.Empty;
				foreach (DictionaryEntry entry in (IDictionary)obj)
				{
					sb.Append(strSep).Append(entry.Key).Append(": ");
					Append(sb, entry.Value);
					strSep = ", ";
				}
				sb.Append('}');
			}
			else if (obj is IEnumerable)
			{
				sb.Append('[');
				string strSep = string.Empty;
				foreach (object item in (IEnumerable)obj)
				{
					sb.Append(strSep);
					Append(sb, item);
					strSep = ", ";
				}
				sb.Append(']');
			}
			else
			{
				sb.Append(obj);
			}
		}
	}
}
