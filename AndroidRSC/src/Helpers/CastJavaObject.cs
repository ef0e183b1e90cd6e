/*
 * Reads a public Instance property from a Java object by reflection and returns it as T, or null.
 */
using System;

namespace AndroidRSC.Helpers
{
    public static class CastJavaObject
    {
        public static T Cast<T>(Java.Lang.Object obj) where T : class
        {
            var propertyInfo = obj.GetType().GetProperty("Instance");
            return propertyInfo == null ? null : propertyInfo.GetValue(obj, null) as T;
        }
    }
}
