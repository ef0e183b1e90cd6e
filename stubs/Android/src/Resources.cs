// Stand-in for Android.Content.Res (Android SDK) and the framework Android.Resource ids: resources looked up by id and by name through the app's Resource class and resource files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Android
{
	/// <summary>Framework resource ids (android.R) the app names.</summary>
	public static class Resource
	{
		public static class Layout
		{
			public const int SimpleListItem1 = 17367043;
			public const int SimpleSpinnerItem = 17367048;
			public const int SimpleSpinnerDropDownItem = 17367049;
		}
		public static class Id
		{
			public const int Empty = 16908292;
			public const int Home = 16908332;
			public const int List = 16908298;
			public const int Text1 = 16908308;
			public const int Content = 16908290;
		}
		public static class Color
		{
			public const int Transparent = 17170445;
		}
		public static class String
		{
			public const int Cancel = 17039360;
			public const int Ok = 17039370;
		}
	}
}

namespace Android.Content.Res
{
	public class Configuration : Java.Lang.Object { }

	public class Resources : Java.Lang.Object
	{
		public class NotFoundException : Java.Lang.RuntimeException
		{
			public NotFoundException(string message) : base(message) { }
		}

		public Configuration Configuration { get; } = new Configuration();
		public Android.Util.DisplayMetrics DisplayMetrics => new Android.Util.DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 2.625f, DensityDpi = 420 };

		public string GetString(int id) => ResourceTable.String(id);
		public string GetString(int id, params Java.Lang.Object[] formatArgs) => ResourceTable.Format(ResourceTable.String(id), formatArgs);
		public string GetText(int id) => ResourceTable.String(id);
		public string[] GetStringArray(int id) => ResourceTable.Array(id);
		public string GetQuantityString(int id, int quantity) => ResourceTable.Plural(id, quantity);
		public string GetQuantityString(int id, int quantity, params Java.Lang.Object[] formatArgs) => ResourceTable.Format(ResourceTable.Plural(id, quantity), formatArgs);

		/// <summary>Id of a resource by name ("name", "type/name" or "package:type/name"), 0 when there is none.</summary>
		public int GetIdentifier(string name, string defType, string defPackage)
		{
			if (string.IsNullOrEmpty(name)) return 0;
			var m = Regex.Match(name, @"^(?:([\w.]+):)?(?:(\w+)/)?(\w+)$");
			if (!m.Success) return 0;
			var type = m.Groups[2].Success ? m.Groups[2].Value : defType;
			var pkg = m.Groups[1].Success ? m.Groups[1].Value : defPackage;
			return ResourceTable.Id(type, (pkg == "android" ? "android:" : "") + m.Groups[3].Value);
		}
	}

	/// <summary>Maps ids to names through the app's Resource class and reads values, layouts and menus from its resource folder.</summary>
	internal static class ResourceTable
	{
		private static readonly Dictionary<int, (string Type, string Name)> ById = new Dictionary<int, (string, string)>();
		private static readonly Dictionary<(string Type, string Name), int> ByName = new Dictionary<(string, string), int>();
		private static readonly Dictionary<string, string> Strings = new Dictionary<string, string>();
		private static readonly Dictionary<string, Dictionary<string, string>> Plurals = new Dictionary<string, Dictionary<string, string>>();
		private static readonly Dictionary<string, string[]> Arrays = new Dictionary<string, string[]>();
		private static int _nextId = 0x7f7f0000;
		internal static Type ResourceClass;
		internal static string Dir;

		static ResourceTable()
		{
			foreach (var nested in typeof(Android.Resource).GetNestedTypes())
				foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
					Add(TypeName(nested.Name), "android:" + Snake(f.Name), (int)f.GetValue(null));
			Strings["android:cancel"] = "Cancel";
			Strings["android:ok"] = "OK";
		}

		internal static bool Loaded => ResourceClass != null;

		internal static void Load(Type resourceClass, string dir)
		{
			lock (ById)
			{
				ResourceClass = resourceClass;
				Dir = dir;
				foreach (var nested in resourceClass.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
					foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
						if ((int)f.GetValue(null) >> 24 != 0) Add(TypeName(nested.Name), f.Name, (int)f.GetValue(null));
				if (dir == null || !Directory.Exists(Path.Combine(dir, "values"))) return;
				foreach (var file in Directory.GetFiles(Path.Combine(dir, "values"), "*.xml"))
				{
					var doc = new XmlDocument();
					doc.Load(file);
					foreach (XmlElement e in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
					{
						var name = e.GetAttribute("name");
						switch (e.Name)
						{
							case "string": Strings[name] = Unescape(e.InnerText); break;
							case "plurals": Plurals[name] = e.ChildNodes.OfType<XmlElement>().ToDictionary(i => i.GetAttribute("quantity"), i => Unescape(i.InnerText)); break;
							case "string-array": case "array": case "integer-array": Arrays[name] = e.ChildNodes.OfType<XmlElement>().Select(i => Unescape(i.InnerText)).ToArray(); break;
						}
					}
				}
			}
		}

		private static void Add(string type, string name, int id)
		{
			ById[id] = (type, name);
			ByName[(type, name)] = id;
		}

		private static string TypeName(string nested) => nested switch
		{
			"Attribute" => "attr", "Dimension" => "dimen", "Animation" => "anim", "Boolean" => "bool", _ => nested.ToLowerInvariant()
		};

		private static string Snake(string pascal) => pascal == "Text1" ? "text1" : Regex.Replace(pascal, "(?<=[a-z0-9])([A-Z0-9])", "_$1").ToLowerInvariant();

		internal static string Name(int id) { lock (ById) return ById.TryGetValue(id, out var e) ? e.Name : null; }
		internal static string TypeOf(int id) { lock (ById) return ById.TryGetValue(id, out var e) ? e.Type : null; }

		/// <summary>Id of type/name, 0 if unknown; with create, ids for "@+id/x" that the Resource class lacks are made up.</summary>
		internal static int Id(string type, string name, bool create = false)
		{
			lock (ById)
			{
				if (ByName.TryGetValue((type, name), out var id)) return id;
				if (!create) return 0;
				Add(type, name, id = _nextId++);
				return id;
			}
		}

		private static string Need(int id, string type)
		{
			var name = Name(id);
			if (name == null || TypeOf(id) != type) throw new Resources.NotFoundException($"{type} resource ID #0x{id:x}");
			return name;
		}

		internal static string String(int id)
		{
			var name = Need(id, "string");
			lock (ById) return Strings.TryGetValue(name, out var s) ? s : throw new Resources.NotFoundException($"String resource ID #0x{id:x} ({name}) has no value in values/strings.xml");
		}

		internal static string Plural(int id, int quantity)
		{
			var name = Need(id, "plurals");
			Dictionary<string, string> items;
			lock (ById) if (!Plurals.TryGetValue(name, out items)) throw new Resources.NotFoundException($"Plurals resource ID #0x{id:x} ({name}) has no value");
			var key = quantity == 1 ? "one" : quantity == 0 && items.ContainsKey("zero") ? "zero" : "other";
			return items.TryGetValue(key, out var s) ? s : items.Values.First();
		}

		internal static string[] Array(int id)
		{
			var name = Need(id, "array");
			lock (ById) return Arrays.TryGetValue(name, out var a) ? a.Select(Resolve).ToArray() : throw new Resources.NotFoundException($"Array resource ID #0x{id:x} ({name}) has no value");
		}

		/// <summary>An attribute value from a layout or menu: "@string/x", "@android:string/x" or literal text.</summary>
		internal static string Resolve(string value)
		{
			if (value == null || !value.StartsWith("@")) return value;
			var m = Regex.Match(value, @"^@(android:)?string/(\w+)$");
			if (!m.Success) return value;
			lock (ById) return Strings.TryGetValue(m.Groups[1].Value + m.Groups[2].Value, out var s) ? s : throw new Resources.NotFoundException("No string resource " + value);
		}

		/// <summary>Id named by "@+id/x", "@id/x", "@android:id/x" or "@layout/x" and the like.</summary>
		internal static int Ref(string value)
		{
			var m = Regex.Match(value ?? "", @"^@\+?(android:)?(\w+)/(\w+)$");
			return m.Success ? Id(m.Groups[2].Value, m.Groups[1].Value + m.Groups[3].Value, value.StartsWith("@+") || m.Groups[2].Value == "id") : 0;
		}

		internal static XmlElement Xml(int id, string type)
		{
			var name = Need(id, type);
			var path = Path.Combine(Dir ?? "", type, name + ".xml");
			if (!File.Exists(path)) throw new Resources.NotFoundException($"{type} resource {name}: no file {path}");
			var doc = new XmlDocument();
			doc.Load(path);
			return doc.DocumentElement;
		}

		private static string Unescape(string raw)
		{
			var sb = new StringBuilder();
			var quoted = false;
			for (var i = 0; i < raw.Length; i++)
			{
				var c = raw[i];
				if (c == '\\' && i + 1 < raw.Length)
				{
					var n = raw[++i];
					if (n == 'u' && i + 4 < raw.Length) { sb.Append((char)Convert.ToInt32(raw.Substring(i + 1, 4), 16)); i += 4; }
					else sb.Append(n == 'n' ? '\n' : n == 't' ? '\t' : n);
				}
				else if (c == '"') quoted = !quoted;
				else if (char.IsWhiteSpace(c) && !quoted) { if (sb.Length > 0 && sb[sb.Length - 1] != ' ') sb.Append(' '); }
				else sb.Append(c);
			}
			return sb.ToString().Trim(' ');
		}

		/// <summary>Formats like Java's String.format (%s, %d, %1$s, %.2f, %%, %n); strings written with {0} go through string.Format.</summary>
		internal static string Format(string format, Java.Lang.Object[] args)
		{
			var values = (args ?? new Java.Lang.Object[0]).Select(a => a?.Value ?? (object)a?.ToString()).ToArray();
			if (!format.Contains('%')) return values.Length > 0 && format.Contains("{0") ? string.Format(format, values) : format;
			var next = 0;
			return Regex.Replace(format, @"%(?:(\d+)\$)?([-#+ 0,(]*)(\d+)?(?:\.(\d+))?([sSdfxXc%n])", m =>
			{
				var conv = m.Groups[5].Value[0];
				if (conv == '%') return "%";
				if (conv == 'n') return "\n";
				var arg = values[m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++];
				var text = conv switch
				{
					'd' => Convert.ToInt64(arg, CultureInfo.InvariantCulture).ToString(m.Groups[2].Value.Contains(',') ? "N0" : "D", CultureInfo.InvariantCulture),
					'f' => Convert.ToDouble(arg, CultureInfo.InvariantCulture).ToString("F" + (m.Groups[4].Success ? m.Groups[4].Value : "6"), CultureInfo.InvariantCulture),
					'x' => Convert.ToInt64(arg, CultureInfo.InvariantCulture).ToString("x"),
					'X' => Convert.ToInt64(arg, CultureInfo.InvariantCulture).ToString("X"),
					_ => Convert.ToString(arg, CultureInfo.InvariantCulture)
				};
				if (conv == 'S') text = text.ToUpperInvariant();
				var width = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0;
				var flags = m.Groups[2].Value;
				return flags.Contains('-') ? text.PadRight(width) : flags.Contains('0') && conv != 's' ? text.PadLeft(width, '0') : text.PadLeft(width);
			});
		}
	}
}
