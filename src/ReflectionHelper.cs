using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Dynamic;
using System.Runtime.Serialization.Formatters.Binary;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    /// <summary>
    /// Extension methods use for Reflection access
    /// </summary>
    public static class ReflectionHelper
    {

        #region GetConstants
        /// <summary>
        /// Returns public static constants of the type and its base types; literal and not
        /// init-only excludes static readonly fields, which are not compile-time constants.
        /// </summary>
        public static IEnumerable<FieldInfo> GetConstants(this Type type)
        {
            FieldInfo[] fieldInfos =type.GetFields(BindingFlags.Public |
                         BindingFlags.Static | BindingFlags.FlattenHierarchy);

            // ToList materialises the result so later enumerations do not repeat the reflection
            // query.
            return fieldInfos.Where(fi => fi.IsLiteral && !fi.IsInitOnly).ToList();
        }
        #endregion

        #region GetConstant

        /// <summary>
        /// Returns a field info of a specific constant
        /// </summary>
        /// <param name="type">Type where lookup for constant</param>
        /// <param name="constantName">Constant name</param>
        /// <returns></returns>
        public static FieldInfo GetConstant(this Type type, string constantName)
        {
            // The name match is ordinal and case-sensitive; returns null when no constant has that
            // name.
            return GetConstants(type).FirstOrDefault(constant => string.Equals(constant.Name, constantName, StringComparison.Ordinal));
        }
        #endregion

        #region GetPropertyValue
        /// <summary>
        /// Gets the value of the specified property's name. The name may be a dot separated path to a nested property.
        /// </summary>
        /// <param name="obj">Object containing the property</param>
        /// <param name="name">The property's name to look for.</param>
        /// <returns>The value of the property.</returns>
        public static object GetPropertyValue(this object obj, string name)
        {
            // Each dot-separated part is resolved on the value of the previous one, so "A.B" reads
            // obj.A, then .B on that result.
            foreach(var part in name.Split('.')) 
            {
                // A null anywhere in the path ends the walk with null instead of throwing.
                if (obj == null) { return null; }

                Type type = obj.GetType();
                // GetProperty by name alone can throw AmbiguousMatchException when several
                // properties share the name, such as indexers or a property hidden by a derived
                // class.
                PropertyInfo info = type.GetProperty(part);
                if (info == null) { return null; }

                obj = info.GetValue(obj, null);
            }
            return obj;
        }

        /// <summary>
        /// A missing property or a null value gives default(T); a value of another type still
        /// throws InvalidCastException on the cast.
        /// </summary>
        public static T GetPropertyValue<T>(this object obj, string name)
        {
            var retval = GetPropertyValue(obj, name);
            if (retval == null)
            {
                return default(T);
            }
            return (T)retval;
        }
        #endregion

        /// <summary>
        /// Returns null when the type has no public parameterless constructor.
        /// </summary>
        public static dynamic Instanciate(Type type)
        {
            var ctor = type.GetConstructor(Type.EmptyTypes);
            if (ctor != null)
            {
                return ctor.Invoke(null);
            }

            return null;
        }

        /// <summary>
        /// Returns whether given property exists in dynamic object or not.
        /// </summary>
        /// <param name="dynamicObject">Dynamic object to query</param>
        /// <param name="name">Property name to check for</param>
        /// <returns>Whether or not property exists</returns>
        public static bool IsPropertyExist(dynamic dynamicObject, string name)
        {
            Type type = dynamicObject.GetType();
            // ExpandoObject members are dictionary entries, not CLR properties, so reflection
            // would not find them.
            if (type == typeof (ExpandoObject))
            {
                return ((IDictionary<String, Object>) dynamicObject).ContainsKey(name);
            }

            return type.GetProperty(name) != null;
        }

        /// <summary>
        /// Deep copy through BinaryFormatter; every type in the object graph must be marked
        /// serializable or Serialize throws.
        /// </summary>
        public static T Clone<T>(T obj)
        {
            if (object.ReferenceEquals(obj, null))
            {
                return default(T);
            }
            var formatter = new BinaryFormatter();
            using (Stream stream = new MemoryStream())
            {
                formatter.Serialize(stream, obj);
                // Rewind so deserialization reads the bytes just written.
                stream.Seek(0, SeekOrigin.Begin);
                return  (T)formatter.Deserialize(stream);
            }
        }
    }
}
