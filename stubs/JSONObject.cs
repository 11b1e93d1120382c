// Stand-in for the JSONObject parser: the parsing is handed on to System.Text.Json, and the object
// keeps what src/ reads (fields by name, numbers, strings, lists).
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
    public float n;
    public string str;
    public List<JSONObject> list = new List<JSONObject>();
    List<string> m_Keys = new List<string>();

    public JSONObject(string text) : this(JsonDocument.Parse(text).RootElement) { }

    JSONObject(JsonElement e)
    {
        // True, false and null keep nothing here, unlike the JSONObject library, which also keeps
        // booleans and a null type.
        switch (e.ValueKind)
        {
            case JsonValueKind.Number:
                n = e.GetSingle();
                break;
            case JsonValueKind.String:
                str = e.GetString();
                break;
            case JsonValueKind.Array:
                foreach (JsonElement item in e.EnumerateArray()) list.Add(new JSONObject(item));
                break;
            case JsonValueKind.Object:
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    m_Keys.Add(p.Name);
                    list.Add(new JSONObject(p.Value));
                }
                break;
        }
    }

    public int Count => list.Count;

    public JSONObject this[int index] => list[index];

    public JSONObject GetField(string name)
    {
        int i = m_Keys.IndexOf(name);
        return i < 0 ? null : list[i];
    }

    public static implicit operator bool(JSONObject o) => o != null;
}
