// Stand-in for the GameSparks SDK's GSData: a JSON-like tree over a string-keyed dictionary.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameSparks.Core
{
    /// <summary>
    /// A JSON object: nested objects are dictionaries (read back as GSData), arrays are lists, numbers are
    /// long when integral and double otherwise. The typed getters answer null when the key is missing.
    /// </summary>
    public class GSData
    {
        readonly IDictionary<string, object> data;

        public GSData()
            : this(new Dictionary<string, object>())
        {
        }

        public GSData(IDictionary<string, object> data)
        {
            this.data = data ?? new Dictionary<string, object>();
        }

        public IDictionary<string, object> BaseData
        {
            get { return data; }
        }

        public bool ContainsKey(string key)
        {
            return data.ContainsKey(key);
        }

        object Get(string key)
        {
            object value;
            return data.TryGetValue(key, out value) ? value : null;
        }

        public GSData GetGSData(string key)
        {
            return AsGSData(Get(key));
        }

        public List<GSData> GetGSDataList(string key)
        {
            var list = Get(key) as IEnumerable;
            if (list == null || list is string)
            {
                return null;
            }
            return list.Cast<object>().Select(AsGSData).ToList();
        }

        public string GetString(string key)
        {
            object value = Get(key);
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public int? GetInt(string key)
        {
            return IsNumber(Get(key)) ? Convert.ToInt32(Get(key), CultureInfo.InvariantCulture) : (int?)null;
        }

        public long? GetLong(string key)
        {
            return IsNumber(Get(key)) ? Convert.ToInt64(Get(key), CultureInfo.InvariantCulture) : (long?)null;
        }

        public double? GetDouble(string key)
        {
            return IsNumber(Get(key)) ? Convert.ToDouble(Get(key), CultureInfo.InvariantCulture) : (double?)null;
        }

        public bool? GetBoolean(string key)
        {
            return Get(key) is bool ? (bool)Get(key) : (bool?)null;
        }

        public List<int> GetIntList(string key)
        {
            return GetList(key, x => Convert.ToInt32(x, CultureInfo.InvariantCulture));
        }

        public List<long> GetLongList(string key)
        {
            return GetList(key, x => Convert.ToInt64(x, CultureInfo.InvariantCulture));
        }

        public List<double> GetDoubleList(string key)
        {
            return GetList(key, x => Convert.ToDouble(x, CultureInfo.InvariantCulture));
        }

        public List<string> GetStringList(string key)
        {
            return GetList(key, x => Convert.ToString(x, CultureInfo.InvariantCulture));
        }

        List<T> GetList<T>(string key, Func<object, T> convert)
        {
            var list = Get(key) as IEnumerable;
            if (list == null || list is string)
            {
                return null;
            }
            return list.Cast<object>().Select(convert).ToList();
        }

        /// <summary>The tree written as JSON text.</summary>
        public string JSON
        {
            get
            {
                using (var stream = new MemoryStream())
                {
                    using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    {
                        Write(writer, this);
                    }
                    return Encoding.UTF8.GetString(stream.ToArray());
                }
            }
        }

        public override string ToString()
        {
            return JSON;
        }

        /// <summary>Reads a JSON object into a GSData.</summary>
        public static GSData Parse(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return AsGSData(Read(document.RootElement));
            }
        }

        static GSData AsGSData(object value)
        {
            if (value is GSData)
            {
                return (GSData)value;
            }
            var dictionary = value as IDictionary<string, object>;
            return dictionary == null ? null : new GSData(dictionary);
        }

        static bool IsNumber(object value)
        {
            return value is long || value is int || value is double || value is float || value is decimal
                || value is short || value is byte || value is uint || value is ulong;
        }

        static object Read(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var dictionary = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        dictionary[property.Name] = Read(property.Value);
                    }
                    return dictionary;
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(Read).ToList();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long integral;
                    return element.TryGetInt64(out integral) ? (object)integral : element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        static void Write(Utf8JsonWriter writer, object value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
            }
            else if (value is string)
            {
                writer.WriteStringValue((string)value);
            }
            else if (value is bool)
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (value is double || value is float || value is decimal)
            {
                writer.WriteNumberValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
            else if (IsNumber(value))
            {
                writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (value is DateTime)
            {
                writer.WriteStringValue(((DateTime)value).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture));
            }
            else if (value is GSData || value is IDictionary<string, object>)
            {
                writer.WriteStartObject();
                foreach (KeyValuePair<string, object> pair in AsGSData(value).BaseData)
                {
                    writer.WritePropertyName(pair.Key);
                    Write(writer, pair.Value);
                }
                writer.WriteEndObject();
            }
            else if (value is IEnumerable)
            {
                writer.WriteStartArray();
                foreach (object item in (IEnumerable)value)
                {
                    Write(writer, item);
                }
                writer.WriteEndArray();
            }
            else
            {
                writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }
    }
}
