using UnityEngine;

namespace Nix
{
    /// <summary>
    /// Every member is empty, so these calls do nothing.
    /// </summary>
    public class Dbg
    {
        public static void DebugMe(object obj, bool declaredLocalyOnly)
        {
        }

        public static void DebugMe(object obj)
        {
        }

        private static string GetProperties(object obj, bool declaredLocalyOnly)
        {           
 
                return string.Empty;
        }
    }
}
