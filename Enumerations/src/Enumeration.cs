/*
 * Id-keyed enumeration values: Id alone decides equality, hashing and ordering, and Name is the
 * text form. Enumerate reads the values held in a type's fields through reflection, and
 * FindByValue and FindByName search that sequence and throw when nothing matches.
 * AssertEnumerationsAreValid scans an assembly for Ids that repeat within one enumeration type or
 * abstract family, and throws a DuplicateEnumerationIdsException listing each repeat.
 */
namespace Enumerations
{
	using System;
	using System.Linq;
	using System.Collections;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Text;

	public abstract class Enumeration : IEnumeration
	{
		private readonly int _id;
		private readonly string _name;

		/// <summary>
		/// Leaves Id at 0 and Name null.
		/// </summary>
		protected Enumeration()
		{

		}

		protected Enumeration(int id, string name)
		{
			this._id = id;
			this._name = name;
		}

		public int Id { get { return this._id; } }

		public string Name { get { return this._name; } }

		public override string ToString()
		{
			return this.Name;
		}

		/// <summary>
		/// Only Id counts here; Equals(object) has already required the runtime types to match.
		/// </summary>
		protected bool Equals(IEnumeration other)
		{
			return this.Id.Equals(other.Id);
		}

		public override bool Equals(object obj)
		{
			if (obj == null) { return false; }
			if (ReferenceEquals(this, obj)) { return true; }
			// An exact type match is required, so values of different subclasses with the same Id
			// are unequal.
			if (obj.GetType() != this.GetType()) { return false; }

			return this.Equals(obj as Enumeration);
		}

		public override int GetHashCode()
		{
			// Hashing by Id alone stays consistent with Id-only equality.
			return this.Id;
		}

		/// <summary>
		/// Keeps fields that are public or static, so private static fields are read too. A fresh
		/// instance per field, made by Activator and needing a parameterless constructor, is the
		/// target for instance fields. The result is lazy, so the reflection reruns on each pass.
		/// </summary>
		public static IEnumerable Enumerate(Type type)
		{
			return type
				.GetRuntimeFields()
				.Where(x => x.IsPublic || x.IsStatic)
				.Select(info => new { info, instance = Activator.CreateInstance(type) })
				.Select(e => e.info.GetValue(e.instance))
				.Where(value => value is IEnumeration);
		}

		/// <summary>
		/// OfType&lt;T&gt; drops null fields and values of other types.
		/// </summary>
		public static IEnumerable<T> Enumerate<T>()
			where T : Enumeration, new()
		{
			return typeof(T)
				.GetRuntimeFields()
				.Where(x => x.IsPublic || x.IsStatic)
				.Select(info => new { info, instance = new T() })
				.Select(e => e.info.GetValue(e.instance))
				.OfType<T>();
		}

		/// <summary>
		/// Returns the first match in field order; with no match, e.g. value 7 and no Id 7, throws
		/// a plain Exception.
		/// </summary>
		public static T FindByValue<T>(int value)
			where T : Enumeration, new()
		{
			var element = Enumerate<T>()
				.FirstOrDefault(i => i.Id == value);

			if (element == null)
			{
				throw new Exception(
					string.Format(
						"Could not find value = {0} for Enumeration {1}"
						, value, typeof(T)));
			}

			return element;
		}

		/// <summary>
		/// Uses string ==, so the match is ordinal and case-sensitive.
		/// </summary>
		public static T FindByName<T>(string name)
			where T : Enumeration, new()
		{
			var element = Enumerate<T>()
				.FirstOrDefault(i => i.Name == name);

			if (element == null)
			{
				throw new Exception(
					string.Format(
						"Could not find name = {0} for Enumeration {1}"
						, name, typeof(T)));
			}

			return element;
		}

		/// <summary>
		/// other must be an Enumeration, or the cast throws.
		/// </summary>
		public virtual int CompareTo(object other)
		{
			return this.Id.CompareTo(((Enumeration)other).Id);
		}

		private class EnumValues
		{
			public Type Type { get; set; }
			public int Id { get; set; }
			public string Name { get; set; }

			public override string ToString()
			{
				return string.Format("{0}, Id: {1}, Name: {2}", this.Type, this.Id, this.Name);
			}
		}

		public static void AssertEnumerationsAreValid(Assembly enumAssembly)
		{
			var list = new List<EnumValues>();

			// For those Enumerations derived from Enumeration, check to 
			// make sure the Ids are unique (keep list of Type, Id and Name)
			foreach (var type in enumAssembly.DefinedTypes.Where(
				t => t.IsClass && !t.IsAbstract && t.IsSubclassOf(typeof(Enumeration)) && t.BaseType == typeof(Enumeration)))
			{
				var enumList = Enumerate(type.AsType())
					.Cast<object>()
					.Select(value => value as IEnumeration)
					.Select(e =>
						new EnumValues()
						{
							Type = type.AsType(),
							Id = e.Id,
							Name = e.Name
						}).ToList();

				// Skip(1) keeps every occurrence after the first in each Id group, e.g. Ids 1, 2,
				// 1, 1 add two entries with Id 1.
				list.AddRange(
					enumList.GroupBy(x => x.Id)
						.SelectMany(grp => grp.Skip(1)));
			}

			// For those Enumerations with derived Abstract classes, check to
			// make sure the abstract type and all derived types have unique Ids
			// (keep list of Type, Id and Name)
			foreach (var abstractType in enumAssembly.DefinedTypes.Where(
				t =>  t.IsClass && t.IsAbstract && t.IsSubclassOf(typeof(Enumeration)) && t.BaseType == typeof(Enumeration)))
			{
				// Each concrete descendant is created once through its parameterless constructor,
				// and the Id that constructor sets is checked across the whole family, reported
				// under the abstract type.
				var enumList = enumAssembly.DefinedTypes
					.Where(t => t.IsClass && !t.IsAbstract && t.IsSubclassOf(abstractType.AsType()))
					.ToList()
					.Select(indirectlyDerivedType => Activator.CreateInstance(indirectlyDerivedType.AsType()) as IEnumeration)
					.Select(o =>
						new EnumValues()
						{
							Type = abstractType.AsType(),
							Id = o.Id,
							Name = o.Name
						}).ToList();

				list.AddRange(
					enumList.GroupBy(e => e.Id).SelectMany(grp => grp.Skip(1)));
			}

			if (list.Any())
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendLine("The following enums Ids are already in use:");
				// Each entry prints through EnumValues.ToString, one per line.
				sb.Append(string.Join(System.Environment.NewLine, list));
				throw new DuplicateEnumerationIdsException(sb.ToString());
			}
		}
	}
}
