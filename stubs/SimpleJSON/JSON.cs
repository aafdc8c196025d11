// Stands in for the SimpleJSON library (namespace JSONUsing): JSON.Parse, JSONNode, JSONClass, JSONArray, JSONData.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace JSONUsing
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			// A strict parser sits behind Parse here. Malformed text, text after the value, and an
			// empty or null string throw a FormatException. SimpleJSON's lenient tokenizer accepts
			// most such text, mostly without throwing, and gives null for an empty string.
			return new JSONParser(aJSON).ParseRoot();
		}
	}

	public class JSONNode
	{
		public virtual JSONNode this[string aKey]
		{
			// Indexing a value node (a JSONData) gives a JSONLazyCreator here, which compares
			// equal to null. SimpleJSON's base indexers give null itself, so a further index on
			// the result throws there but not here.
			get { return new JSONLazyCreator(this, aKey); }
			set { }
		}

		public virtual JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(this, null); }
			set { }
		}

		public virtual string Value { get { return string.Empty; } }

		public virtual int Count { get { return 0; } }

		public virtual void Add(string aKey, JSONNode aItem) { }

		public virtual void Add(JSONNode aItem) { Add(string.Empty, aItem); }

		// Like SimpleJSON: "true"/"false" as written, otherwise any non-empty value counts as true.
		public virtual bool AsBool
		{
			get
			{
				bool v;
				if (bool.TryParse(Value, out v))
					return v;
				return !string.IsNullOrEmpty(Value);
			}
		}

		public virtual JSONArray AsArray { get { return this as JSONArray; } }

		public virtual JSONClass AsObject { get { return this as JSONClass; } }

		public override string ToString() { return string.Empty; }

		public static implicit operator JSONNode(string s)
		{
			return new JSONData(s);
		}

		public static implicit operator string(JSONNode d)
		{
			return (d == null) ? null : d.Value;
		}

		// A node for a missing key equals null, as in SimpleJSON.
		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null && a is JSONLazyCreator)
				return true;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj) { return ReferenceEquals(this, obj); }

		public override int GetHashCode() { return base.GetHashCode(); }

		internal static string Escape(string aText)
		{
			StringBuilder sb = new StringBuilder(aText.Length + 2);
			sb.Append('"');
			foreach (char c in aText)
			{
				switch (c)
				{
				case '\\': sb.Append("\\\\"); break;
				case '"': sb.Append("\\\""); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				default:
					if (c < ' ')
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					else
						sb.Append(c);
					break;
				}
			}
			sb.Append('"');
			return sb.ToString();
		}
	}

	public class JSONArray : JSONNode
	{
		private List<JSONNode> m_List = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= m_List.Count)
					return new JSONLazyCreator(this, null);
				return m_List[aIndex];
			}
			set
			{
				if (aIndex < 0 || aIndex >= m_List.Count)
					m_List.Add(value);
				else
					m_List[aIndex] = value;
			}
		}

		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, null); }
			set { m_List.Add(value); }
		}

		public override int Count { get { return m_List.Count; } }

		public override void Add(string aKey, JSONNode aItem)
		{
			m_List.Add(aItem);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("[");
			for (int i = 0; i < m_List.Count; i++)
			{
				if (i > 0) sb.Append(',');
				sb.Append(m_List[i] == null ? "null" : m_List[i].ToString());
			}
			return sb.Append(']').ToString();
		}
	}

	public class JSONClass : JSONNode
	{
		// Keys keep their insertion order, so a written object reads back in the same order.
		private List<KeyValuePair<string, JSONNode>> m_List = new List<KeyValuePair<string, JSONNode>>();

		private int IndexOf(string aKey)
		{
			for (int i = 0; i < m_List.Count; i++)
				if (m_List[i].Key == aKey)
					return i;
			return -1;
		}

		public override JSONNode this[string aKey]
		{
			get
			{
				int i = IndexOf(aKey);
				if (i < 0)
					return new JSONLazyCreator(this, aKey);
				return m_List[i].Value;
			}
			set { Add(aKey, value); }
		}

		public override JSONNode this[int aIndex]
		{
			get
			{
				// A bad index gives a JSONLazyCreator here, while SimpleJSON's JSONClass gives
				// null.
				if (aIndex < 0 || aIndex >= m_List.Count)
					return new JSONLazyCreator(this, null);
				return m_List[aIndex].Value;
			}
			set
			{
				if (aIndex >= 0 && aIndex < m_List.Count)
					m_List[aIndex] = new KeyValuePair<string, JSONNode>(m_List[aIndex].Key, value);
			}
		}

		public override int Count { get { return m_List.Count; } }

		public override void Add(string aKey, JSONNode aItem)
		{
			// A null or empty key is stored as the single empty key, so a second such Add,
			// including JSONNode.Add(item), replaces the first. SimpleJSON's JSONClass stores each
			// one under a freshly generated key, so both are kept.
			if (aKey == null)
				aKey = string.Empty;
			int i = IndexOf(aKey);
			if (i < 0)
				m_List.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
			else
				m_List[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("{");
			for (int i = 0; i < m_List.Count; i++)
			{
				if (i > 0) sb.Append(',');
				sb.Append(Escape(m_List[i].Key)).Append(':');
				sb.Append(m_List[i].Value == null ? "null" : m_List[i].Value.ToString());
			}
			return sb.Append('}').ToString();
		}
	}

	public class JSONData : JSONNode
	{
		private string m_Data;
		// False for numbers, true, false and null: they are written back without quotes.
		private bool m_bString;

		public JSONData(string aData)
		{
			m_Data = aData ?? string.Empty;
			m_bString = true;
		}

		internal JSONData(string aLiteral, bool bString)
		{
			m_Data = aLiteral;
			m_bString = bString;
		}

		public override string Value { get { return m_Data; } }

		public override string ToString()
		{
			// Numbers, true, false and null parsed from text are written back bare here, whereas
			// SimpleJSON's JSONData always writes its value in quotes.
			return m_bString ? Escape(m_Data) : m_Data;
		}
	}

	// What indexing a missing key or index gives: equal to null, Value "", and it becomes a real
	// member of its parent only when something is written into it (SimpleJSON's lazy creator).
	internal class JSONLazyCreator : JSONNode
	{
		private JSONNode m_Node;
		private string m_Key;

		public JSONLazyCreator(JSONNode aNode, string aKey)
		{
			m_Node = aNode;
			m_Key = aKey;
		}

		private void Set(JSONNode aVal)
		{
			if (m_Key == null)
				m_Node.Add(aVal);
			else
				m_Node.Add(m_Key, aVal);
			m_Node = null;
		}

		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, aKey); }
			set
			{
				JSONClass tmp = new JSONClass();
				tmp.Add(aKey, value);
				Set(tmp);
			}
		}

		public override JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(this, null); }
			set
			{
				JSONArray tmp = new JSONArray();
				tmp.Add(value);
				Set(tmp);
			}
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			JSONClass tmp = new JSONClass();
			tmp.Add(aKey, aItem);
			Set(tmp);
		}

		public override void Add(JSONNode aItem)
		{
			JSONArray tmp = new JSONArray();
			tmp.Add(aItem);
			Set(tmp);
		}

		public override JSONArray AsArray
		{
			get
			{
				JSONArray tmp = new JSONArray();
				if (m_Node != null) Set(tmp);
				return tmp;
			}
		}

		public override JSONClass AsObject
		{
			get
			{
				JSONClass tmp = new JSONClass();
				if (m_Node != null) Set(tmp);
				return tmp;
			}
		}
	}

	internal class JSONParser
	{
		private string m_Text;
		private int m_Pos;

		public JSONParser(string aText)
		{
			m_Text = aText ?? string.Empty;
		}

		public JSONNode ParseRoot()
		{
			JSONNode node = ParseValue();
			SkipSpace();
			if (m_Pos < m_Text.Length)
				throw Error("unexpected text after the value");
			return node;
		}

		private Exception Error(string strWhat)
		{
			return new FormatException("JSON Parse: " + strWhat + " at " + m_Pos);
		}

		private void SkipSpace()
		{
			while (m_Pos < m_Text.Length && char.IsWhiteSpace(m_Text[m_Pos]))
				m_Pos++;
		}

		private char Next()
		{
			SkipSpace();
			if (m_Pos >= m_Text.Length)
				throw Error("unexpected end");
			return m_Text[m_Pos];
		}

		private void Expect(char c)
		{
			if (Next() != c)
				throw Error("expected '" + c + "'");
			m_Pos++;
		}

		private JSONNode ParseValue()
		{
			char c = Next();
			switch (c)
			{
			case '{':
				{
					JSONClass obj = new JSONClass();
					m_Pos++;
					if (Next() == '}') { m_Pos++; return obj; }
					while (true)
					{
						if (Next() != '"')
							throw Error("expected a key");
						string key = ParseString();
						Expect(':');
						obj.Add(key, ParseValue());
						char d = Next();
						m_Pos++;
						if (d == '}') return obj;
						if (d != ',') throw Error("expected ',' or '}'");
					}
				}
			case '[':
				{
					JSONArray arr = new JSONArray();
					m_Pos++;
					if (Next() == ']') { m_Pos++; return arr; }
					while (true)
					{
						arr.Add(ParseValue());
						char d = Next();
						m_Pos++;
						if (d == ']') return arr;
						if (d != ',') throw Error("expected ',' or ']'");
					}
				}
			case '"':
				return new JSONData(ParseString());
			}
			foreach (string strWord in new string[] { "true", "false", "null" })
			{
				if (string.CompareOrdinal(m_Text, m_Pos, strWord, 0, strWord.Length) == 0)
				{
					m_Pos += strWord.Length;
					return new JSONData(strWord, false);
				}
			}
			return ParseNumber();
		}

		private JSONNode ParseNumber()
		{
			int start = m_Pos;
			while (m_Pos < m_Text.Length && "+-0123456789.eE".IndexOf(m_Text[m_Pos]) >= 0)
				m_Pos++;
			string num = m_Text.Substring(start, m_Pos - start);
			double d;
			if (num.Length == 0 || num[0] == '+' || !double.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			{
				m_Pos = start;
				throw Error("unexpected character");
			}
			return new JSONData(num, false);
		}

		private string ParseString()
		{
			m_Pos++;	// opening quote
			StringBuilder sb = new StringBuilder();
			while (true)
			{
				if (m_Pos >= m_Text.Length)
					throw Error("unterminated string");
				char c = m_Text[m_Pos++];
				if (c == '"')
					return sb.ToString();
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				if (m_Pos >= m_Text.Length)
					throw Error("unterminated string");
				char e = m_Text[m_Pos++];
				switch (e)
				{
				case '"': sb.Append('"'); break;
				case '\\': sb.Append('\\'); break;
				case '/': sb.Append('/'); break;
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'u':
					int code;
					if (m_Pos + 4 > m_Text.Length || !int.TryParse(m_Text.Substring(m_Pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
						throw Error("bad \\u escape");
					sb.Append((char)code);
					m_Pos += 4;
					break;
				default:
					throw Error("bad escape");
				}
			}
		}
	}
}
