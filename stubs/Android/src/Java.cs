// Stand-in for Java.Lang, Java.Util.Regex and the empty Java/Javax binding namespaces (Xamarin.Android): only what the app calls.
using System;
using NetRegex = System.Text.RegularExpressions.Regex;
using RegexOptions = System.Text.RegularExpressions.RegexOptions;

namespace Java.Lang
{
	/// <summary>Base of every bound Java object; wraps a .NET value for the implicit conversions Xamarin offers.</summary>
	public class Object : IDisposable
	{
		internal object Value;
		public Object() { }
		internal Object(object value) { Value = value; }
		public static implicit operator Object(int v) => new Object(v);
		public static implicit operator Object(long v) => new Object(v);
		public static implicit operator Object(bool v) => new Object(v);
		public static implicit operator Object(double v) => new Object(v);
		public static implicit operator Object(string v) => v == null ? null : new String(v);
		public static explicit operator int(Object o) => Convert.ToInt32(o.Value);
		public override string ToString() => Value != null ? Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture) : base.ToString();
		public void Dispose() { Dispose(true); }
		protected virtual void Dispose(bool disposing) { }
	}

	public interface ICharSequence
	{
		int Length();
		char CharAt(int index);
	}

	public sealed class String : Object, ICharSequence
	{
		public String(string value) : base(value ?? "") { }
		public int Length() => ((string)Value).Length;
		public char CharAt(int index) => ((string)Value)[index];
	}

	public class RuntimeException : Exception
	{
		public RuntimeException(string message) : base(message) { }
		public RuntimeException(string message, Exception cause) : base(message, cause) { }
	}
}

namespace Java.Util.Regex
{
	public sealed class Pattern : Java.Lang.Object
	{
		private readonly NetRegex _regex;
		private Pattern(string pattern) { _regex = new NetRegex("^(?:" + pattern + ")\\z", RegexOptions.CultureInvariant); }
		public static Pattern Compile(string regex) => new Pattern(regex);
		public Matcher Matcher(string input) => new Matcher(_regex, input ?? "");
	}

	public sealed class Matcher : Java.Lang.Object
	{
		private readonly NetRegex _regex;
		private readonly string _input;
		internal Matcher(NetRegex regex, string input) { _regex = regex; _input = input; }
		public bool Matches() => _regex.IsMatch(_input);
	}
}

// Namespaces the app imports without using a type from them.
namespace Java.Interop { internal static class NamespaceMarker { } }
namespace Javax.Security.Cert { internal static class NamespaceMarker { } }
namespace Android.Telephony.Euicc { internal static class NamespaceMarker { } }
