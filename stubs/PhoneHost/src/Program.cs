// Stand-in for the phone (an Android device): starts the app's launcher activity on the Android stand-in, then reads typed lines and prints the screen after each.
using System;
using System.IO;
using System.Reflection;
using Android.Host;

namespace PhoneHost
{
	/// <summary>
	/// PhoneHost [--manifest AndroidManifest.xml] [--res Resources-folder] [--app App.dll] [script-file]
	/// Lines come from the script file or standard input; the grammar is in the stand-in's Host/PhoneLines.cs.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string manifest = null, res = null, script = null;
			for (var i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--manifest": manifest = args[++i]; break;
					case "--res": res = args[++i]; break;
					case "--app": Assembly.LoadFrom(Path.GetFullPath(args[++i])); break;
					default: script = args[i]; break;
				}
			}
			using var phone = new Phone(manifest, res);
			Type launcher;
			try { launcher = phone.LauncherType(); }
			catch (InvalidOperationException e) { Console.Error.WriteLine(e.Message); return 2; }
			Console.WriteLine(phone.Start(launcher));
			using var input = script != null ? File.OpenText(script) : Console.In;
			phone.RunLines(input, Console.Out);
			return 0;
		}
	}
}
