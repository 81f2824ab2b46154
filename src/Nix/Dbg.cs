/*
 * DebugMe passes the object to GetProperties, which builds the text by reflection, and sends the
 * result to the Unity console. The one-argument overload includes inherited properties.
 */
using UnityEngine;

namespace Nix
{
    /// <summary>
    /// Logs an object's properties and their values, one per line.
    /// </summary>
    public class Dbg
    {
        public static void DebugMe(object obj, bool declaredLocalyOnly)
        {
            Debug.Log(GetProperties(obj, declaredLocalyOnly));
        }

        public static void DebugMe(object obj)
        {
            DebugMe(obj, false);
        }

        private static string GetProperties(object obj, bool declaredLocalyOnly)
        {
            if (obj == null) return "null";
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance;
            // DeclaredOnly keeps only properties declared on the object's own runtime type and
            // leaves out inherited ones.
            if (declaredLocalyOnly) flags |= System.Reflection.BindingFlags.DeclaredOnly;
            System.Text.StringBuilder sb = new System.Text.StringBuilder(obj.GetType().Name);
            foreach (System.Reflection.PropertyInfo p in obj.GetType().GetProperties(flags))
            {
                // Indexers are skipped because GetValue with no index arguments cannot read them.
                if (p.GetIndexParameters().Length > 0) continue;
                object value;
                // A getter that throws shows its base exception message as the value, so one
                // failing property does not stop the dump.
                try { value = p.GetValue(obj, null); } catch (System.Exception e) { value = e.GetBaseException().Message; }
                sb.Append("\n").Append(p.Name).Append(" = ").Append(value);
            }
            return sb.ToString();
        }
    }
}
