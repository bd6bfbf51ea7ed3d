// Replaces the NCMB mobile backend and its C# client: NCMBObject and NCMBQuery keep their records in
// a local JSON file (NCMBSettings.StorePath) instead of the cloud. Callbacks run at once; a store that
// cannot be read or written comes to them as an NCMBException, as a network error does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LitJson;

namespace NCMB
{
    public delegate void NCMBCallback(NCMBException e);
    public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException e);

    public class NCMBException : Exception
    {
        public NCMBException(string message) : base(message) { }
    }

    public static class NCMBSettings
    {
        static string env = Environment.GetEnvironmentVariable("NCMB_STORE");
        public static string StorePath { get; set; } = string.IsNullOrEmpty(env) ? "ncmb.json" : env;

        internal static JsonData Load()
        {
            var data = Path.Exists(StorePath) ? JsonMapper.ToObject(File.ReadAllText(StorePath)) : new JsonData();
            data.SetJsonType(JsonType.Object);
            return data;
        }

        internal static JsonData Table(JsonData data, string className)
        {
            if (!data.ContainsKey(className))
            {
                var table = new JsonData();
                table.SetJsonType(JsonType.Array);
                data[className] = table;
            }
            return data[className];
        }

        internal static void Write(JsonData data)
        {
            var writer = new JsonWriter { PrettyPrint = true };
            data.ToJson(writer);
            File.WriteAllText(StorePath, writer.ToString());
        }

        internal static NCMBException Fail(Action work)
        {
            try { work(); return null; }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { return new NCMBException(e.Message); }
        }

        internal static void Call(Action callback)
        {
            try { callback(); }
            catch (Exception e) { Console.Error.WriteLine(e); }
        }
    }

    public class NCMBObject
    {
        readonly string className;
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        public string ObjectId { get; set; }
        public DateTime? CreateDate { get; private set; }

        public NCMBObject(string className)
        {
            this.className = className;
        }

        public object this[string key]
        {
            get { return fields[key]; }
            set { fields[key] = value; }
        }

        public bool ContainsKey(string key)
        {
            return fields.ContainsKey(key);
        }

        public void Save()
        {
            var data = NCMBSettings.Load();
            var table = NCMBSettings.Table(data, className);
            JsonData rec = null;
            for (int i = 0; i < table.Count; i++)
            {
                if (ObjectId != null && (string)table[i]["objectId"] == ObjectId) rec = table[i];
            }
            if (rec == null)
            {
                if (ObjectId == null) ObjectId = Guid.NewGuid().ToString("N").Substring(0, 16);
                CreateDate = CreateDate ?? DateTime.UtcNow;
                rec = new JsonData();
                rec["objectId"] = ObjectId;
                rec["createDate"] = CreateDate.Value.ToString("o");
                table.Add(rec);
            }
            foreach (var kv in fields)
            {
                rec[kv.Key] = kv.Value == null ? null : new JsonData(kv.Value is float f ? (double)f : kv.Value);
            }
            NCMBSettings.Write(data);
        }

        public void SaveAsync(NCMBCallback callback)
        {
            var error = NCMBSettings.Fail(Save);
            NCMBSettings.Call(() => callback(error));
        }

        internal object Get(string key)
        {
            if (key == "objectId") return ObjectId;
            if (key == "createDate") return CreateDate;
            object v;
            return fields.TryGetValue(key, out v) ? v : null;
        }

        internal static NCMBObject From(string className, JsonData rec)
        {
            var obj = new NCMBObject(className);
            foreach (string key in rec.Keys)
            {
                JsonData v = rec[key];
                if (key == "objectId") obj.ObjectId = (string)v;
                else if (key == "createDate") obj.CreateDate = DateTime.Parse((string)v, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                else if (v == null) obj.fields[key] = null;
                else if (v.IsString) obj.fields[key] = (string)v;
                else if (v.IsBoolean) obj.fields[key] = (bool)v;
                else if (v.IsInt) obj.fields[key] = (long)(int)v;
                else if (v.IsLong) obj.fields[key] = (long)v;
                else if (v.IsDouble) obj.fields[key] = (double)v;
                else obj.fields[key] = v;
            }
            return obj;
        }
    }

    public class NCMBQuery<T> where T : NCMBObject
    {
        readonly string className;
        readonly List<Predicate<NCMBObject>> wheres = new List<Predicate<NCMBObject>>();
        public int Limit { get; set; } = 100;

        public NCMBQuery(string className)
        {
            this.className = className;
        }

        public NCMBQuery<T> WhereEqualTo(string key, object value)
        {
            wheres.Add(o => o.Get(key) != null && Same(o.Get(key), value));
            return this;
        }

        public NCMBQuery<T> WhereNotEqualTo(string key, object value)
        {
            wheres.Add(o => o.Get(key) == null || !Same(o.Get(key), value));
            return this;
        }

        public NCMBQuery<T> WhereContainedIn(string key, IEnumerable values)
        {
            wheres.Add(o => o.Get(key) != null && values.Cast<object>().Any(v => Same(o.Get(key), v)));
            return this;
        }

        public NCMBQuery<T> WhereGreaterThan(string key, object value)
        {
            wheres.Add(o => o.Get(key) != null && Compare(o.Get(key), value) > 0);
            return this;
        }

        public void FindAsync(NCMBQueryCallback<T> callback)
        {
            JsonData table = null;
            var error = NCMBSettings.Fail(() => table = NCMBSettings.Table(NCMBSettings.Load(), className));
            if (error != null)
            {
                NCMBSettings.Call(() => callback(null, error));
                return;
            }
            var list = new List<T>();
            for (int i = 0; i < table.Count && list.Count < Limit; i++)
            {
                var obj = NCMBObject.From(className, table[i]);
                if (wheres.TrueForAll(w => w(obj))) list.Add((T)obj);
            }
            NCMBSettings.Call(() => callback(list, null));
        }

        static bool IsNumber(object a)
        {
            return a is int || a is long || a is float || a is double;
        }

        static bool Same(object a, object b)
        {
            return IsNumber(a) && IsNumber(b) ? Convert.ToDouble(a) == Convert.ToDouble(b) : Equals(a, b);
        }

        static int Compare(object a, object b)
        {
            return IsNumber(a) && IsNumber(b) ? Convert.ToDouble(a).CompareTo(Convert.ToDouble(b)) : ((IComparable)a).CompareTo(b);
        }
    }
}
