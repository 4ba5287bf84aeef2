// Part of the Unity engine stand-in: prefab assets read from the plain-text .prefab files under Resources (format in README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>Loads "&lt;path&gt;.prefab" once into an inactive asset hierarchy (scripts get no lifecycle calls);
    /// a missing file gives a blank placeholder asset. Instantiate the asset to use it.</summary>
    internal static class Prefab
    {
        static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static string FileOf(string path)
        {
            return Path.Combine(Engine.ResourcesRoot, path + ".prefab");
        }

        internal static void ClearCache()
        {
            cache.Clear();
        }

        internal static GameObject Load(string path)
        {
            path = path.Replace('\\', '/').Trim('/');
            if (cache.TryGetValue(path, out GameObject asset)) return asset;
            bool prev = Engine.loadingAssets;
            Engine.loadingAssets = true;
            try
            {
                asset = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                cache[path] = asset;
                string file = FileOf(path);
                var explicitNulls = new HashSet<(Component, string)>();
                if (File.Exists(file)) new Reader(asset, file, explicitNulls).Read();
                else
                {
                    // Unity's Resources.Load gives null for a path with no asset, but this stub
                    // makes the asset a blank placeholder instead.
                    asset.isPlaceholder = true;
                    Debug.Log("Resources: no prefab file for \"" + path + "\", using a blank object");
                }
                AddFieldPlaceholders(asset, explicitNulls);
            }
            finally
            {
                Engine.loadingAssets = prev;
            }
            return asset;
        }

        // Serialized GameObject/Transform/engine-Component fields of project scripts left null get a blank child.
        static void AddFieldPlaceholders(GameObject go, HashSet<(Component, string)> explicitNulls)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.GetType().Assembly == typeof(Object).Assembly) continue;
                for (Type t = c.GetType(); t != null && !Cloner.IsEngineBase(t); t = t.BaseType)
                {
                    foreach (FieldInfo f in Cloner.DeclaredFields(t))
                    {
                        Type ft = f.FieldType;
                        bool wanted = ft == typeof(GameObject) || ft == typeof(Transform) || GameObject.CanInvent(ft);
                        if (!wanted || !Cloner.IsSerialized(f) || !Object.IsNull((Object)f.GetValue(c))) continue;
                        if (explicitNulls.Contains((c, f.Name))) continue;
                        // Unity leaves an unassigned serialized reference field null, but this
                        // stub fills it from the child named after the field. That child is made
                        // as a blank placeholder if missing, unless the prefab file wrote null for
                        // the field.
                        Transform child = go.mTransform.Child(f.Name) ?? go.mTransform.MakePlaceholderChild(f.Name);
                        GameObject g = child.mGameObject;
                        if (ft == typeof(GameObject)) f.SetValue(c, g);
                        else if (ft == typeof(Transform)) f.SetValue(c, child);
                        else f.SetValue(c, g.GetComponentRaw(ft) ?? g.AddComponent(ft));
                    }
                }
            }
            foreach (Transform child in go.mTransform.children.ToArray()) AddFieldPlaceholders(child.mGameObject, explicitNulls);
        }

        /// <summary>A simple class name of a component type: project assemblies first, then UnityEngine.</summary>
        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            Assembly engine = typeof(Object).Assembly;
            IEnumerable<Assembly> project = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a != engine && !a.IsDynamic && !IsSystem(a.GetName().Name));
            foreach (Assembly a in project.Append(engine))
            {
                Type[] all;
                try { all = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
                found = all.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                if (found != null) break;
            }
            if (found != null) types[name] = found;
            return found;
        }

        static bool IsSystem(string assembly)
        {
            return assembly.StartsWith("System") || assembly.StartsWith("Microsoft") || assembly == "mscorlib"
                || assembly == "netstandard" || assembly.StartsWith("xunit");
        }

        /// <summary>One prefab file: "+ Type", "field = value", "@ path", "! active|layer|tag|name value", "#" comments.</summary>
        class Reader
        {
            readonly GameObject root;
            readonly string file;
            readonly HashSet<(Component, string)> explicitNulls;
            readonly List<(Component comp, string member, string value, int line)> assignments = new List<(Component, string, string, int)>();

            public Reader(GameObject root, string file, HashSet<(Component, string)> explicitNulls)
            {
                this.root = root;
                this.file = file;
                this.explicitNulls = explicitNulls;
            }

            void Warn(int line, string message)
            {
                Debug.LogWarning(file + ":" + line + ": " + message);
            }

            public void Read()
            {
                GameObject current = root;
                Component last = null;
                string[] lines = File.ReadAllLines(file);
                for (int i = 0; i < lines.Length; i++)
                {
                    string s = StripComment(lines[i]).Trim();
                    if (s.Length == 0) continue;
                    try
                    {
                        Line(s, ref current, ref last, i + 1);
                    }
                    catch (Exception e)
                    {
                        Warn(i + 1, e.Message);
                    }
                }
                foreach (var a in assignments) Assign(a.comp, a.member, a.value, a.line);
            }

            void Line(string s, ref GameObject current, ref Component last, int line)
            {
                string rest = s.Substring(1).Trim();
                switch (s[0])
                {
                    case '+':
                        Type type = FindType(rest);
                        if (type == null) Warn(line, "no component type " + rest);
                        last = type == null ? null : current.GetComponentRaw(type) is Transform t ? t : current.AddComponent(type);
                        break;
                    case '@':
                        current = Select(rest);
                        last = null;
                        break;
                    case '!':
                        Setting(current, rest, line);
                        break;
                    default:
                        int eq = s.IndexOf('=');
                        if (eq < 0) Warn(line, "cannot read \"" + s + "\"");
                        else if (last == null) Warn(line, "no component for \"" + s + "\"");
                        else assignments.Add((last, s.Substring(0, eq).Trim(), s.Substring(eq + 1).Trim(), line));
                        break;
                }
            }

            static string StripComment(string line)
            {
                bool quoted = false;
                for (int i = 0; i < line.Length; i++)
                {
                    if (quoted && line[i] == '\\') i++;
                    else if (line[i] == '"') quoted = !quoted;
                    else if (!quoted && line[i] == '#') return line.Substring(0, i);
                }
                return line;
            }

            // An object of this prefab by path from the root, created (with parents) if missing; "." is the root.
            GameObject Select(string path)
            {
                Transform t = root.mTransform;
                foreach (string part in path.Split('/'))
                {
                    if (part.Length == 0 || part == ".") continue;
                    Transform child = t.Child(part);
                    if (child == null)
                    {
                        child = new GameObject(part).mTransform;
                        child.SetParentRaw(t);
                    }
                    t = child;
                }
                return t.mGameObject;
            }

            void Setting(GameObject go, string text, int line)
            {
                int sp = text.IndexOfAny(new[] { ' ', '\t' });
                string key = sp < 0 ? text : text.Substring(0, sp);
                string value = sp < 0 ? "" : text.Substring(sp + 1).Trim();
                if (value.StartsWith("\"")) value = (string)new ValueParser(value).Parse();
                switch (key)
                {
                    case "active": go.mActive = bool.Parse(value); break;
                    case "layer": go.layer = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "tag": go.tag = value; break;
                    case "name": go.name = value; break;
                    default: Warn(line, "unknown setting " + key); break;
                }
            }

            void Assign(Component comp, string member, string text, int line)
            {
                try
                {
                    object parsed = new ValueParser(text).Parse();
                    for (Type t = comp.GetType(); t != null && t != typeof(object); t = t.BaseType)
                    {
                        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                        FieldInfo f = t.GetField(member, flags);
                        if (f != null)
                        {
                            f.SetValue(comp, Convert(parsed, f.FieldType));
                            if (parsed == null) explicitNulls.Add((comp, member));
                            return;
                        }
                        PropertyInfo p = t.GetProperty(member, flags);
                        if (p != null && p.CanWrite)
                        {
                            p.SetValue(comp, Convert(parsed, p.PropertyType));
                            return;
                        }
                    }
                    Warn(line, comp.GetType().Name + " has no field or property " + member);
                }
                catch (Exception e)
                {
                    Warn(line, "cannot set " + member + " = " + text + ": " + e.Message);
                }
            }

            object Convert(object v, Type type)
            {
                if (v == null) return null;
                if (v is List<object> items)
                {
                    Type elem = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                    if (type.IsArray)
                    {
                        Array a = Array.CreateInstance(elem, items.Count);
                        for (int i = 0; i < items.Count; i++) a.SetValue(Convert(items[i], elem), i);
                        return a;
                    }
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (object item in items) list.Add(Convert(item, elem));
                    return list;
                }
                if (v is float[] n)
                {
                    float At(int i) => i < n.Length ? n[i] : 0f;
                    if (type == typeof(Vector2)) return new Vector2(At(0), At(1));
                    if (type == typeof(Vector4)) return new Vector4(At(0), At(1), At(2), At(3));
                    if (type == typeof(Color)) return new Color(At(0), At(1), At(2), n.Length > 3 ? n[3] : 1f);
                    if (type == typeof(Quaternion)) return Quaternion.Euler(At(0), At(1), At(2));
                    return new Vector3(At(0), At(1), At(2));
                }
                if (v is string s) return type == typeof(string) || type == typeof(object) ? s : System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
                var word = ((Word)v).text;
                if (word.StartsWith("prefab:")) return Adapt(Load(word.Substring(7).Trim()), type);
                if (word.StartsWith("obj:")) return Adapt(Select(word.Substring(4).Trim()), type);
                if (word.StartsWith("call:")) return Call(word.Substring(5).Trim());
                if (type.IsEnum) return Enum.Parse(type, word);
                if (type == typeof(bool)) return bool.Parse(word);
                if (type == typeof(string)) return word;
                if (type == typeof(object))
                {
                    if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
                    if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
                    if (bool.TryParse(word, out bool b)) return b;
                    return word;
                }
                return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
            }

            // "call:TYPE.METHOD [ARG]": a delegate calling METHOD of this prefab's TYPE script, or of the
            // scene's (found above the clicked button) when the prefab holds none.
            EventDelegate Call(string text)
            {
                int sp = text.IndexOf(' ');
                string name = sp < 0 ? text : text.Substring(0, sp);
                int dot = name.LastIndexOf('.');
                Type type = dot < 0 ? null : FindType(name.Substring(0, dot));
                if (type == null || type.GetMethod(name.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null)
                    throw new InvalidOperationException("no script method " + name);
                var del = new EventDelegate(null) { methodName = name.Substring(dot + 1), argument = sp < 0 ? null : text.Substring(sp + 1).Trim() };
                del.target = root.GetComponentsInChildren<MonoBehaviour>(true).FirstOrDefault(type.IsInstanceOfType);
                if (del.target == null) del.targetType = type.Name;
                return del;
            }

            static object Adapt(GameObject go, Type type)
            {
                if (type.IsAssignableFrom(typeof(GameObject))) return go;
                if (type == typeof(Transform)) return go.mTransform;
                Component c = go.GetComponent(type);
                if (c == null) throw new InvalidOperationException(go.name + " has no " + type.Name);
                return c;
            }
        }

        class Word
        {
            public string text;
        }

        /// <summary>Values: "text", [a, b], (1, 2, 3) as float[], null, or a bare word (number, bool, enum, prefab:X, obj:X, call:X).</summary>
        class ValueParser
        {
            readonly string s;
            int pos;

            public ValueParser(string s) { this.s = s; }

            public object Parse()
            {
                object v = Value();
                Skip();
                if (pos < s.Length) throw new FormatException("unexpected \"" + s.Substring(pos) + "\"");
                return v;
            }

            void Skip()
            {
                while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
            }

            object Value()
            {
                Skip();
                if (pos >= s.Length) throw new FormatException("missing value");
                char c = s[pos];
                if (c == '"') return Quoted();
                if (c == '[')
                {
                    pos++;
                    var items = new List<object>();
                    Skip();
                    if (pos < s.Length && s[pos] == ']') { pos++; return items; }
                    while (true)
                    {
                        items.Add(Value());
                        Skip();
                        if (pos >= s.Length) throw new FormatException("missing ]");
                        if (s[pos++] == ']') return items;
                    }
                }
                if (c == '(')
                {
                    int close = s.IndexOf(')', pos);
                    if (close < 0) throw new FormatException("missing )");
                    float[] n = s.Substring(pos + 1, close - pos - 1).Split(',')
                        .Select(x => float.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToArray();
                    pos = close + 1;
                    return n;
                }
                int start = pos;
                while (pos < s.Length && s[pos] != ',' && s[pos] != ']') pos++;
                string word = s.Substring(start, pos - start).Trim();
                return word == "null" ? null : new Word { text = word };
            }

            string Quoted()
            {
                var sb = new StringBuilder();
                pos++;
                while (pos < s.Length && s[pos] != '"')
                {
                    char c = s[pos++];
                    if (c == '\\' && pos < s.Length)
                    {
                        char e = s[pos++];
                        sb.Append(e == 'n' ? '\n' : e == 't' ? '\t' : e);
                    }
                    else sb.Append(c);
                }
                if (pos >= s.Length) throw new FormatException("missing closing quote");
                pos++;
                return sb.ToString();
            }
        }
    }
}
