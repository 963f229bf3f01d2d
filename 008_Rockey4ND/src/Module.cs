/*
 * Declares static bindings to entry points of a native library; the user control's constructor
 * calls R4ND_Init when it is created.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal class Module
{
    /// <summary>
    /// The pointer parameters mean callers need an unsafe context and memory that stays fixed
    /// during the call.
    /// </summary>
    [DllImport("Rockey4ND"), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort Rockey(ushort p0, ushort* p1, uint* p2, uint* p3, ushort* p4, ushort* p5, ushort* p6, ushort* p7, byte* p8);
    [DllImport("Rockey4ND"), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern ushort R4ND_Init();
}
