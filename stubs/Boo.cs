// Stand-in for the runtime helpers of Boo and UnityScript that the scripts, converted from
// UnityScript, still call. NuGet serves neither library.
using System;
using System.Collections;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static object Coerce(object value, Type toType) { return Convert.ChangeType(value, toType); }
        public static string op_Addition(int lhs, string rhs) { return lhs + rhs; }
    }
}

namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        public static int parseInt(string value) { return int.Parse(value); }
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object obj) { return ((IEnumerable)obj).GetEnumerator(); }

        // Writes a changed element back to the collection being walked. The scripts walk arrays of
        // GameObjects, whose elements are changed in place, so there is nothing left to write.
        public static void Update(IEnumerator e, object newValue) { }
    }
}
