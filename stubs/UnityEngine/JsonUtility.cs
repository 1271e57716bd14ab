// Stand-in for UnityEngine.JsonUtility: Unity's field rules; Sprite/AudioClip fields travel as their names (stand-in extension).
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sw = new StringWriter(CultureInfo.InvariantCulture);
            using (var w = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
                Write(obj, obj.GetType(), 0).WriteTo(w);
            return sw.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var o = Ser.New(type);
            ReadInto(Parse(json), o);
            return o;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            ReadInto(Parse(json), objectToOverwrite);
        }

        static JToken Parse(string json)
        {
            try { return JToken.ReadFrom(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None }); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
        }

        static bool IsNamed(Type t) => t == typeof(Sprite) || t == typeof(AudioClip);
        /// <summary>
        /// Other UnityEngine.Object fields are left out of the JSON entirely. Unity writes them as
        /// an instanceID reference.
        /// </summary>
        static bool Skip(Type t) { var e = Ser.ElementType(t) ?? t; return typeof(Object).IsAssignableFrom(e) && !IsNamed(e); }

        static JToken Write(object v, Type t, int depth)
        {
            if (IsNamed(t)) return new JValue(v is Object o && o ? o.name : "");
            if (t == typeof(string)) return new JValue((string)v ?? "");
            if (t.IsEnum) return new JValue(Convert.ToInt64(v));
            if (t == typeof(bool)) return new JValue((bool)v);
            if (t == typeof(float)) return new JValue((float)v);
            if (t == typeof(double)) return new JValue((double)v);
            if (t == typeof(char)) return new JValue((int)(char)v);
            if (t.IsPrimitive) return new JValue(Convert.ToInt64(v));
            var et = Ser.ElementType(t);
            if (et != null)
            {
                var arr = new JArray();
                if (v != null) foreach (var e in (IEnumerable)v) arr.Add(Write(e, et, depth + 1));
                return arr;
            }
            var jo = new JObject();
            if (depth > 10) return jo;
            v ??= Ser.New(t);
            foreach (var f in Ser.Fields(v.GetType()))
                if (!Skip(f.FieldType)) jo[f.Name] = Write(f.GetValue(v), f.FieldType, depth + 1);
            return jo;
        }

        static void ReadInto(JToken tok, object target)
        {
            if (!(tok is JObject jo)) return;
            foreach (var f in Ser.Fields(target.GetType()))
                if (!Skip(f.FieldType) && jo.TryGetValue(f.Name, out var v))
                    f.SetValue(target, Read(v, f.FieldType, f.GetValue(target)));
        }

        static object Read(JToken tok, Type t, object existing)
        {
            if (IsNamed(t))
                return tok.Type == JTokenType.String && (string)tok != "" ? (t == typeof(Sprite) ? Sprite.Create((string)tok) : (object)new AudioClip((string)tok)) : null;
            if (t == typeof(string)) return tok.Type == JTokenType.Null ? "" : tok.Type == JTokenType.String ? (string)tok : tok.ToString(Formatting.None);
            if (t.IsEnum)
            {
                if (tok.Type == JTokenType.String) return Enum.Parse(t, (string)tok, true);
                return tok is JValue ev && ev.Value != null ? Enum.ToObject(t, Convert.ToInt64(ev.Value, CultureInfo.InvariantCulture)) : existing;
            }
            if (t.IsPrimitive)
                return tok is JValue pv && pv.Value != null ? Convert.ChangeType(pv.Value, t, CultureInfo.InvariantCulture) : existing;
            var et = Ser.ElementType(t);
            if (et != null)
            {
                if (!(tok is JArray ja)) return existing;
                var list = t.IsArray ? (IList)Array.CreateInstance(et, ja.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < ja.Count; i++)
                {
                    var item = Read(ja[i], et, null);
                    if (t.IsArray) list[i] = item; else list.Add(item);
                }
                return list;
            }
            if (!(tok is JObject)) return existing;
            var target = existing ?? Ser.New(t);
            ReadInto(tok, target);
            return target;
        }
    }
}
