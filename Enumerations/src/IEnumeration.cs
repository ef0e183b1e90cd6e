/*
 * Contract for comparable values carrying an integer Id and a Name.
 */
namespace Enumerations
{
	using System;

	public interface IEnumeration : IComparable
	{
		int Id { get; }
		string Name { get; }

		string ToString();
		bool Equals(object obj);
		int GetHashCode();
	}
}
