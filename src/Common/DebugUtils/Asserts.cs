/*
 * Throws a NullReferenceException with a fixed message whenever the given condition is false; the
 * caller passes the test result, such as obj != null.
 */
using System;

namespace Common.DebugUtils
{
    public static class Asserts
    {
        public static void NullReferanceAssert(bool condition)
        {
            if (!condition)
                throw new NullReferenceException("Error !!! Object is Null");
        }
    }
}
