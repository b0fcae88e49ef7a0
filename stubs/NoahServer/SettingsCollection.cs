// Stand-in for the maker's SettingsCollection assembly: a tree of keys ("/A/B/C") holding named values,
// kept in an XML file; it crosses remoting as a copy.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Privevex.Noah
{
    [Serializable]
    public class SettingsCollection : ISerializable
    {
        private readonly XElement m_Root;

        private readonly string m_FilePath;

        public SettingsCollection(string filePath)
        {
            m_FilePath = filePath;
            m_Root = File.Exists(filePath) ? XElement.Load(filePath) : new XElement("Settings");
        }

        protected SettingsCollection(SerializationInfo info, StreamingContext context)
        {
            m_FilePath = info.GetString("FilePath");
            m_Root = XElement.Parse(info.GetString("Settings"));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("FilePath", m_FilePath);
            info.AddValue("Settings", m_Root.ToString(SaveOptions.DisableFormatting));
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_FilePath)));
            m_Root.Save(m_FilePath);
        }

        // A key is its parts between the slashes; an empty part names a key of its own.
        private XElement Find(string key, bool create)
        {
            XElement e = m_Root;
            string path = key.TrimStart('/');
            foreach (string part in path.Length == 0 ? new string[0] : path.Split('/'))
            {
                XElement c = e.Elements("Key").FirstOrDefault(k => (string)k.Attribute("Name") == part);
                if (c == null)
                {
                    if (!create)
                        return null;
                    c = new XElement("Key", new XAttribute("Name", part));
                    e.Add(c);
                }
                e = c;
            }
            return e;
        }

        private static void SplitKey(string key, out string path, out string name)
        {
            int i = key.LastIndexOf('/');
            path = i < 0 ? "" : key.Substring(0, i);
            name = key.Substring(i + 1);
        }

        public bool KeyExists(string key)
        {
            return Find(key, false) != null;
        }

        private XElement FindValue(string key)
        {
            string path, name;
            SplitKey(key, out path, out name);
            XElement e = Find(path, false);
            return e == null ? null : e.Elements("Value").FirstOrDefault(x => (string)x.Attribute("Name") == name);
        }

        public object GetValue(string key, object defaultValue)
        {
            XElement v = FindValue(key);
            return v == null ? defaultValue : Decode(v);
        }

        public void SetValue(string key, object value)
        {
            string path, name;
            SplitKey(key, out path, out name);
            RemoveValue(key);
            Find(path, true).Add(new XElement("Value", new XAttribute("Name", name), new XAttribute("Type", TypeName(value)), Encode(value)));
        }

        public bool RemoveValue(string key)
        {
            XElement v = FindValue(key);
            if (v == null)
                return false;
            v.Remove();
            return true;
        }

        public bool RemoveKey(string key)
        {
            XElement e = Find(key, false);
            if (e == null || e == m_Root)
                return false;
            e.Remove();
            return true;
        }

        public List<string> GetSubKeys(string key)
        {
            XElement e = Find(key, false);
            return e == null ? new List<string>() : e.Elements("Key").Select(k => (string)k.Attribute("Name")).ToList();
        }

        public List<KeyValuePair<string, object>> GetValues(string key)
        {
            XElement e = Find(key, false);
            return e == null ? new List<KeyValuePair<string, object>>()
                : e.Elements("Value").Select(v => new KeyValuePair<string, object>((string)v.Attribute("Name"), Decode(v))).ToList();
        }

        private static string TypeName(object o)
        {
            if (o is int) return "int";
            if (o is short) return "short";
            if (o is long) return "long";
            if (o is bool) return "bool";
            if (o is double) return "double";
            if (o is DateTime) return "datetime";
            if (o is byte[]) return "bytes";
            if (o is Guid) return "guid";
            return "string";
        }

        private static string Encode(object o)
        {
            if (o is byte[]) return Convert.ToBase64String((byte[])o);
            if (o is DateTime) return ((DateTime)o).ToString("o", CultureInfo.InvariantCulture);
            return Convert.ToString(o, CultureInfo.InvariantCulture) ?? "";
        }

        private static object Decode(XElement v)
        {
            string s = v.Value;
            switch ((string)v.Attribute("Type"))
            {
                case "int": return int.Parse(s, CultureInfo.InvariantCulture);
                case "short": return short.Parse(s, CultureInfo.InvariantCulture);
                case "long": return long.Parse(s, CultureInfo.InvariantCulture);
                case "bool": return bool.Parse(s);
                case "double": return double.Parse(s, CultureInfo.InvariantCulture);
                case "datetime": return DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                case "bytes": return Convert.FromBase64String(s);
                case "guid": return new Guid(s);
                default: return s;
            }
        }
    }
}
