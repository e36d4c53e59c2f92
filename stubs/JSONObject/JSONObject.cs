// Stand-in for the JSON helper class JSONObject that the game's scripts use (SIServer, SIServerData, SIServerAuth,
// SISyncModule, GooglePlayQuests, QUAMEBEXDataContact), written for this game's headless build from those callers.
// It parses and writes real JSON (objects, arrays, strings, numbers, bools, null) and escapes strings both ways,
// since the sync sends whole save files as JSON strings; text outside ASCII is written as \uXXXX, because the sync
// sends the body as ASCII bytes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	// the values of an array, or of an object beside their field names in keys
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;
	public double n;
	public bool b;

	public JSONObject() { }

	public JSONObject(Type t) { type = t; }

	// maxDepth < 0 means no limit; an object or array nested deeper is kept as its JSON text when storeExcessLevels,
	// else as null. Text that isn't JSON gives a NULL object, or a FormatException when strict.
	public JSONObject(string json, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
	{
		try
		{
			JSONObject parsed = new Parser(json ?? "", maxDepth, storeExcessLevels).Document();
			type = parsed.type;
			list = parsed.list;
			keys = parsed.keys;
			str = parsed.str;
			n = parsed.n;
			b = parsed.b;
		}
		catch (FormatException e)
		{
			if (strict)
				throw;
			UnityEngine.Debug.LogWarning("JSONObject: " + e.Message);
		}
	}

	static JSONObject Str(string s) { return s == null ? new JSONObject() : new JSONObject(Type.STRING) { str = s }; }
	static JSONObject Num(double d) { return new JSONObject(Type.NUMBER) { n = d }; }

	public void AddField(string name, string val) { AddField(name, Str(val)); }
	public void AddField(string name, bool val) { AddField(name, new JSONObject(Type.BOOL) { b = val }); }
	public void AddField(string name, int val) { AddField(name, Num(val)); }
	// through its shortest text, so 0.1f is written 0.1
	public void AddField(string name, float val) { AddField(name, Num(double.Parse(val.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture))); }

	public void AddField(string name, JSONObject obj)
	{
		if (type == Type.NULL)
			type = Type.OBJECT;
		keys.Add(name);
		list.Add(obj ?? new JSONObject());
	}

	public void Add(JSONObject obj)
	{
		if (type == Type.NULL)
			type = Type.ARRAY;
		list.Add(obj ?? new JSONObject());
	}

	public bool HasField(string name) { return type == Type.OBJECT && keys.Contains(name); }

	// the field's value, or null when the object has no such field
	public JSONObject this[string name]
	{
		get
		{
			int i = type == Type.OBJECT ? keys.IndexOf(name) : -1;
			return i < 0 ? null : list[i];
		}
	}

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		Write(sb);
		return sb.ToString();
	}

	void Write(StringBuilder sb)
	{
		switch (type)
		{
			case Type.STRING: WriteString(sb, str ?? ""); break;
			case Type.NUMBER: sb.Append(n.ToString("R", CultureInfo.InvariantCulture)); break;
			case Type.BOOL: sb.Append(b ? "true" : "false"); break;
			case Type.OBJECT:
				sb.Append('{');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0)
						sb.Append(',');
					WriteString(sb, keys[i]);
					sb.Append(':');
					list[i].Write(sb);
				}
				sb.Append('}');
				break;
			case Type.ARRAY:
				sb.Append('[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0)
						sb.Append(',');
					list[i].Write(sb);
				}
				sb.Append(']');
				break;
			default: sb.Append("null"); break;
		}
	}

	static void WriteString(StringBuilder sb, string s)
	{
		sb.Append('"');
		foreach (char c in s)
		{
			switch (c)
			{
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				default:
					if (c < 0x20 || c > 0x7e)
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					else
						sb.Append(c);
					break;
			}
		}
		sb.Append('"');
	}

	class Parser
	{
		readonly string m_text;
		readonly int m_maxDepth;
		readonly bool m_storeExcess;
		int m_pos;

		public Parser(string text, int maxDepth, bool storeExcess) { m_text = text; m_maxDepth = maxDepth; m_storeExcess = storeExcess; }

		public JSONObject Document()
		{
			JSONObject v = Value(0);
			SkipSpace();
			if (m_pos < m_text.Length)
				Fail("unexpected text after the value");
			return v;
		}

		void Fail(string what) { throw new FormatException(what + " at " + m_pos); }

		void SkipSpace()
		{
			while (m_pos < m_text.Length && char.IsWhiteSpace(m_text[m_pos]))
				m_pos++;
		}

		char Peek()
		{
			SkipSpace();
			if (m_pos >= m_text.Length)
				Fail("unexpected end");
			return m_text[m_pos];
		}

		void Expect(char c)
		{
			if (Peek() != c)
				Fail("'" + c + "' expected");
			m_pos++;
		}

		JSONObject Value(int depth)
		{
			char c = Peek();
			if (c != '{' && c != '[')
				return Scalar(c);
			int start = m_pos;
			JSONObject v = c == '{' ? Obj(depth) : Arr(depth);
			if (m_maxDepth < 0 || depth < m_maxDepth)
				return v;
			return m_storeExcess ? Str(m_text.Substring(start, m_pos - start)) : new JSONObject();
		}

		JSONObject Obj(int depth)
		{
			JSONObject o = new JSONObject(Type.OBJECT);
			Items('{', '}', () =>
			{
				if (Peek() != '"')
					Fail("field name expected");
				string key = ReadString();
				Expect(':');
				o.AddField(key, Value(depth + 1));
			});
			return o;
		}

		JSONObject Arr(int depth)
		{
			JSONObject a = new JSONObject(Type.ARRAY);
			Items('[', ']', () => a.Add(Value(depth + 1)));
			return a;
		}

		// the comma-separated items between open and close, each read by readItem
		void Items(char open, char close, Action readItem)
		{
			Expect(open);
			if (Peek() == close)
			{
				m_pos++;
				return;
			}
			while (true)
			{
				readItem();
				if (Peek() != ',')
					break;
				m_pos++;
			}
			Expect(close);
		}

		JSONObject Scalar(char c)
		{
			if (c == '"')
				return Str(ReadString());
			if (Word("true"))
				return new JSONObject(Type.BOOL) { b = true };
			if (Word("false"))
				return new JSONObject(Type.BOOL) { b = false };
			if (Word("null"))
				return new JSONObject();
			int start = m_pos;
			while (m_pos < m_text.Length && "+-0123456789.eE".IndexOf(m_text[m_pos]) >= 0)
				m_pos++;
			double d = 0;
			if (m_pos == start || !double.TryParse(m_text.Substring(start, m_pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			{
				m_pos = start;
				Fail("value expected");
			}
			return Num(d);
		}

		bool Word(string w)
		{
			if (string.CompareOrdinal(m_text, m_pos, w, 0, w.Length) != 0)
				return false;
			m_pos += w.Length;
			return true;
		}

		string ReadString()
		{
			StringBuilder sb = new StringBuilder();
			m_pos++;
			while (true)
			{
				if (m_pos >= m_text.Length)
					Fail("unterminated string");
				char c = m_text[m_pos++];
				if (c == '"')
					return sb.ToString();
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				if (m_pos >= m_text.Length)
					Fail("unterminated string");
				char e = m_text[m_pos++];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						int code = 0;
						if (m_pos + 4 > m_text.Length || !int.TryParse(m_text.Substring(m_pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
							Fail("bad \\u escape");
						sb.Append((char)code);
						m_pos += 4;
						break;
					default: sb.Append(e); break;	// \" \\ \/
				}
			}
		}
	}
}
