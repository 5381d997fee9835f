// Stands in for the JSONObject asset (a JSON tree: type, str, n, b, list, keys). Working replacement: parsing and
// writing hand on to System.Text.Json. As in the asset, `str` is set for strings only (a number's value is `n`,
// a boolean's `b`), an object keeps its values in `list` with their names at the same index in `keys`, and text
// that is not JSON gives a NULL object rather than an exception.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

/// <summary>
/// The string constructor parses with JsonDocument, and Fill walks the tree, with From building
/// each child, so every node holds its own list and keys. Write turns the tree back into text
/// through WriteTo, which recurses the same way and writes a null child as JSON null. The field
/// helpers look a name up by its first match in keys, and an object's values stay paired with their
/// names by index, so list and keys must always change together.
/// </summary>
public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public string str;
	public float n;
	public bool b;
	public List<JSONObject> list;
	public List<string> keys;

	public JSONObject() { }
	public JSONObject(Type t)
	{
		type = t;
		if (t == Type.OBJECT || t == Type.ARRAY) list = new List<JSONObject>();
		if (t == Type.OBJECT) keys = new List<string>();
	}
	public JSONObject(bool b) { type = Type.BOOL; this.b = b; }
	public JSONObject(float f) { type = Type.NUMBER; n = f; }
	public JSONObject(string json)
	{
		if (string.IsNullOrEmpty(json)) return;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				Fill(doc.RootElement);
		}
		catch (JsonException)
		{
			type = Type.NULL;
		}
	}

	static JSONObject From(JsonElement e)
	{
		JSONObject o = new JSONObject();
		o.Fill(e);
		return o;
	}

	void Fill(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				list = new List<JSONObject>();
				keys = new List<string>();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					keys.Add(p.Name);
					list.Add(From(p.Value));
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				list = new List<JSONObject>();
				foreach (JsonElement item in e.EnumerateArray()) list.Add(From(item));
				break;
			case JsonValueKind.String:
				type = Type.STRING;
				str = e.GetString();
				break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				n = (float)e.GetDouble();
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				type = Type.BOOL;
				b = e.GetBoolean();
				break;
			default:
				type = Type.NULL;
				break;
		}
	}

	public bool IsNull { get { return type == Type.NULL; } }
	public bool IsString { get { return type == Type.STRING; } }
	public bool IsNumber { get { return type == Type.NUMBER; } }
	public bool IsBool { get { return type == Type.BOOL; } }
	public bool IsObject { get { return type == Type.OBJECT; } }
	public bool IsArray { get { return type == Type.ARRAY; } }

	public int Count { get { return list != null ? list.Count : 0; } }

	public JSONObject this[int index]
	{
		get { return list != null && index >= 0 && index < list.Count ? list[index] : null; }
		set { if (list != null) list[index] = value; }
	}
	public JSONObject this[string index]
	{
		get { return GetField(index); }
		set { SetField(index, value); }
	}

	public bool HasField(string name) { return keys != null && keys.Contains(name); }
	public JSONObject GetField(string name)
	{
		if (type != Type.OBJECT || keys == null) return null;
		int i = keys.IndexOf(name);
		return i >= 0 ? list[i] : null;
	}
	public void SetField(string name, JSONObject obj)
	{
		int i = keys != null ? keys.IndexOf(name) : -1;
		if (i >= 0) list[i] = obj;
		else AddField(name, obj);
	}
	public void RemoveField(string name)
	{
		int i = keys != null ? keys.IndexOf(name) : -1;
		if (i < 0) return;
		keys.RemoveAt(i);
		list.RemoveAt(i);
	}

	public void Add(JSONObject obj)
	{
		if (type != Type.ARRAY && type != Type.OBJECT)
		{
			type = Type.ARRAY;
			list = new List<JSONObject>();
		}
		if (list == null) list = new List<JSONObject>();
		list.Add(obj);
		if (type == Type.OBJECT) keys.Add(list.Count.ToString(CultureInfo.InvariantCulture));
	}
	public void Add(string s) { Add(Str(s)); }
	public void Add(float f) { Add(new JSONObject(f)); }
	public void Add(int i) { Add(new JSONObject(i)); }
	public void Add(bool val) { Add(new JSONObject(val)); }

	public void AddField(string name, JSONObject obj)
	{
		if (type != Type.OBJECT)
		{
			type = Type.OBJECT;
			list = new List<JSONObject>();
			keys = new List<string>();
		}
		keys.Add(name);
		list.Add(obj ?? new JSONObject());
	}
	public void AddField(string name, string val) { AddField(name, Str(val)); }
	public void AddField(string name, float val) { AddField(name, new JSONObject(val)); }
	public void AddField(string name, int val) { AddField(name, new JSONObject(val)); }
	public void AddField(string name, bool val) { AddField(name, new JSONObject(val)); }

	static JSONObject Str(string s)
	{
		if (s == null) return new JSONObject();
		JSONObject o = new JSONObject();
		o.type = Type.STRING;
		o.str = s;
		return o;
	}

	public override string ToString() { return Write(false); }
	public string print() { return Write(false); }
	public string print(bool pretty) { return Write(pretty); }

	string Write(bool pretty)
	{
		using (MemoryStream ms = new MemoryStream())
		{
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = pretty, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				WriteTo(w);
			return Encoding.UTF8.GetString(ms.ToArray());
		}
	}

	void WriteTo(Utf8JsonWriter w)
	{
		switch (type)
		{
			case Type.OBJECT:
				w.WriteStartObject();
				if (list != null)
					for (int i = 0; i < list.Count; i++)
					{
						w.WritePropertyName(keys[i]);
						(list[i] ?? new JSONObject()).WriteTo(w);
					}
				w.WriteEndObject();
				break;
			case Type.ARRAY:
				w.WriteStartArray();
				if (list != null)
					foreach (JSONObject o in list) (o ?? new JSONObject()).WriteTo(w);
				w.WriteEndArray();
				break;
			case Type.STRING:
				w.WriteStringValue(str ?? "");
				break;
			case Type.NUMBER:
				if (float.IsNaN(n) || float.IsInfinity(n)) w.WriteNullValue();
				else if (n == Math.Floor(n)) w.WriteNumberValue(Math.Abs(n) < 1e15 ? (long)n : (double)n);
				else w.WriteNumberValue((double)(decimal)n);  // a float's own short form: 0.1f writes 0.1
				break;
			case Type.BOOL:
				w.WriteBooleanValue(b);
				break;
			default:
				w.WriteNullValue();
				break;
		}
	}
}
