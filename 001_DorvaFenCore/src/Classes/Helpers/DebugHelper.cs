/*
 * Returns the calling method's name, line number or source file path, which the compiler fills in
 * through the caller-info attributes when the argument is left out.
 */
using System;
using System.Runtime.CompilerServices;

namespace DorvaFen.Core.Classes.Helpers
{
    public static class DebugHelper
    {
        public static String __FUNCTION__([CallerMemberName] String method = "")
        {
            return method;
        }

        public static Int32 __LINE__([CallerLineNumber] Int32 line = 0)
        {
            return line;
        }

        public static String __FILE__([CallerFilePath] String path = "")
        {
            return path;
        }
    }
}
