using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Every resource the app (AndroidRSC) names, by Resource.Kind.name or by a name it builds at run time,
	/// exists in its Resource class and in its resource files.
	/// </summary>
	public class ResourceNamesTests
	{
		private static readonly string App = FindApp();
		private static readonly string Res = Path.Combine(App, "Resources");

		private static string FindApp()
		{
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			{
				var app = Path.Combine(dir.FullName, "AndroidRSC");
				if (Directory.Exists(Path.Combine(app, "src"))) return app;
			}
			throw new DirectoryNotFoundException("AndroidRSC not found above " + AppContext.BaseDirectory);
		}

		private static IEnumerable<string> Sources() =>
			Directory.GetFiles(Path.Combine(App, "src"), "*.cs", SearchOption.AllDirectories).Where(f => !f.EndsWith("Resource.designer.cs"));

		/// <summary>Kind -> names declared in Resource.designer.cs (nested class -> const int fields).</summary>
		private static Dictionary<string, HashSet<string>> Designer()
		{
			var kinds = new Dictionary<string, HashSet<string>>();
			HashSet<string> current = null;
			foreach (var line in File.ReadLines(Path.Combine(App, "src", "Resource.designer.cs")))
			{
				var c = Regex.Match(line, @"^\s+public (?:partial )?class (\w+)");
				if (c.Success) kinds[c.Groups[1].Value] = current = new HashSet<string>();
				var f = Regex.Match(line, @"public const int (\w+) = (0x[0-9A-Fa-f]+|\d+);");
				if (f.Success) current.Add(f.Groups[1].Value);
			}
			return kinds;
		}

		private static IEnumerable<XElement> Values(string element) =>
			Directory.GetFiles(Path.Combine(Res, "values"), "*.xml").SelectMany(f => XDocument.Load(f).Root.Elements(element));

		private static HashSet<string> Names(string element) => new HashSet<string>(Values(element).Select(e => (string)e.Attribute("name")));

		private static HashSet<string> Files(string folder) => new HashSet<string>(Directory.GetFiles(Path.Combine(Res, folder), "*.xml").Select(Path.GetFileNameWithoutExtension));

		/// <summary>Kind -> names the resource files define.</summary>
		private static Dictionary<string, HashSet<string>> ResourceFiles()
		{
			var xml = Directory.GetFiles(Path.Combine(Res, "layout")).Concat(Directory.GetFiles(Path.Combine(Res, "menu"))).Select(File.ReadAllText);
			return new Dictionary<string, HashSet<string>>
			{
				["String"] = Names("string"), ["Plurals"] = Names("plurals"), ["Array"] = Names("string-array"), ["Style"] = Names("style"),
				["Layout"] = Files("layout"), ["Menu"] = Files("menu"), ["Drawable"] = Files("drawable"),
				["Id"] = new HashSet<string>(xml.SelectMany(t => Regex.Matches(t, @"@\+id/(\w+)").Select(m => m.Groups[1].Value))),
			};
		}

		[Fact]
		public void EveryResourceTheCodeNamesIsInTheResourceClassAndFiles()
		{
			var used = Sources().SelectMany(f => Regex.Matches(File.ReadAllText(f), @"(?<![\w.])Resource\s*\.\s*(\w+)\s*\.\s*(\w+)"))
				.Select(m => (Kind: m.Groups[1].Value, Name: m.Groups[2].Value)).Distinct().ToList();
			var designer = Designer();
			var files = ResourceFiles();
			var missing = used.Where(u => !designer.TryGetValue(u.Kind, out var n) || !n.Contains(u.Name)).Select(u => "class: " + u)
				.Concat(used.Where(u => !files.TryGetValue(u.Kind, out var n) || !n.Contains(u.Name)).Select(u => "files: " + u)).ToList();
			Assert.True(used.Count > 200, "found only " + used.Count + " names");
			Assert.Empty(missing);

			// And the other way round: each resource in the files has its id, unique within the class.
			var notInClass = files.SelectMany(k => k.Value.Where(n => !designer[k.Key].Contains(n)).Select(n => k.Key + "." + n)).ToList();
			Assert.Empty(notInClass);
			var values = Regex.Matches(File.ReadAllText(Path.Combine(App, "src", "Resource.designer.cs")), @"= (0x[0-9A-Fa-f]+);").Select(m => m.Groups[1].Value).ToList();
			Assert.Equal(values.Count, values.Distinct().Count());
		}

		[Fact]
		public void ReferencesInTheFilesAndTheManifestResolve()
		{
			var files = ResourceFiles();
			var texts = Directory.GetFiles(Res, "*.xml", SearchOption.AllDirectories).Append(Path.Combine(App, "Properties", "AndroidManifest.xml")).Select(File.ReadAllText).ToList();
			var kinds = new Dictionary<string, string> { ["string"] = "String", ["style"] = "Style", ["drawable"] = "Drawable", ["id"] = "Id", ["layout"] = "Layout" };
			var broken = texts.SelectMany(t => Regex.Matches(t, @"""@\+?(\w+)/(\w+)""")).Select(m => (m.Groups[1].Value, m.Groups[2].Value))
				.Where(r => !kinds.ContainsKey(r.Item1) || !files[kinds[r.Item1]].Contains(r.Item2)).ToList();
			Assert.Empty(broken);

			// The manifest names LoginActivity as the launcher and each component by a class the app defines.
			var classes = new HashSet<string>(Sources().SelectMany(f =>
			{
				var text = File.ReadAllText(f);
				var ns = Regex.Match(text, @"namespace ([\w.]+)").Groups[1].Value;
				return Regex.Matches(text, @"\bclass\s+(\w+)").Select(m => ns + "." + m.Groups[1].Value);
			}));
			var manifest = XDocument.Load(Path.Combine(App, "Properties", "AndroidManifest.xml"));
			XNamespace android = "http://schemas.android.com/apk/res/android";
			var components = manifest.Root.Element("application").Elements().ToList();
			Assert.All(components, c => Assert.Contains((string)c.Attribute(android + "name"), classes));
			var launcher = components.Single(c => c.Descendants("category").Any(x => (string)x.Attribute(android + "name") == "android.intent.category.LAUNCHER"));
			Assert.Equal("AndroidRSC.Activities.LoginActivity", (string)launcher.Attribute(android + "name"));
		}

		/// <summary>
		/// The app turns these enums into string names (GetIdentifier(x.ToString(), "string", ...)),
		/// so each member that a definition in the tree declares needs a string.
		/// </summary>
		[Theory]
		[InlineData("ResponseCodes")]
		[InlineData("PushNotificationManagementErrorCode")]
		[InlineData("ReadyStates")]
		[InlineData("PointLogicalStates")]
		[InlineData("AlarmMemoryPriorities")]
		[InlineData("EventCategories")]
		public void EnumNamesLookedUpByNameHaveStrings(string enumName)
		{
			var root = Directory.GetParent(App).FullName;
			var members = Directory.GetFiles(root, "*.cs", SearchOption.AllDirectories)
				.Where(f => !Regex.IsMatch(f, @"[\\/](bin|obj|tests)[\\/]"))
				.Select(f => Regex.Match(File.ReadAllText(f), @"\benum\s+" + enumName + @"\b[^{]*\{([^}]*)\}"))
				.Where(m => m.Success)
				.SelectMany(m => Regex.Replace(m.Groups[1].Value, @"//[^\n]*|/\*.*?\*/|\[[^\]]*\]", "", RegexOptions.Singleline).Split(','))
				.Select(m => m.Split('=')[0].Trim()).Where(m => m.Length > 0).ToList();
			Assert.True(members.Count > 0, "enum " + enumName + " is not defined in the tree");
			var strings = Names("string");
			var missing = members.Where(m => !strings.Contains(m)).ToList();
			Assert.Empty(missing);
		}

		/// <summary>History event keys written as literals in the code (demo panel, drivers) have strings.</summary>
		[Fact]
		public void LiteralHistoryEventKeysHaveStrings()
		{
			var root = Directory.GetParent(App).FullName;
			var keys = Directory.GetFiles(root, "*.cs", SearchOption.AllDirectories)
				.SelectMany(f => Regex.Matches(Regex.Replace(File.ReadAllText(f), @"//[^\n]*", ""), @"""(EventMessage_\d\d_\d{4}\w*)""").Select(m => m.Groups[1].Value)).Distinct().ToList();
			Assert.NotEmpty(keys);
			var strings = Names("string");
			var missing = keys.Where(k => !strings.Contains(k)).ToList();
			Assert.Empty(missing);
		}
	}
}
