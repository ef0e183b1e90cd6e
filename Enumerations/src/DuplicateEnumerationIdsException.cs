/*
 * An Exception subclass whose three constructors pass nothing, a message, or a message plus an
 * inner exception to the base Exception.
 */
using System;

namespace Enumerations
{
    public class DuplicateEnumerationIdsException : Exception
    {
        public DuplicateEnumerationIdsException() { }
        public DuplicateEnumerationIdsException(string message) : base(message) { }
        public DuplicateEnumerationIdsException(string message, Exception inner) : base(message, inner) { }
    }
}
