// Stand-in for ServiceStack.Interfaces: the request-DTO markers (IReturn<T>) and RouteAttribute.
using System;

namespace ServiceStack
{
    public interface IReturn
    {
    }

    public interface IReturn<T> : IReturn
    {
    }

    /// <summary>A REST path with {Property} placeholders and the verbs it serves ("GET", "POST, PUT").</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RouteAttribute : Attribute
    {
        public RouteAttribute(string path) : this(path, null)
        {
        }

        public RouteAttribute(string path, string verbs)
        {
            Path = path;
            Verbs = verbs;
        }

        public string Path { get; set; }
        public string Verbs { get; set; }
    }
}
