using System;
using System.Runtime.InteropServices;

namespace DorvaFen.Core.Classes.Hasp
{
    /// <summary>
    /// Called by the dongle wrapper when the state of the licence infrastructure changes.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void HaspStateChanged(int state, IntPtr userPtr);
}
