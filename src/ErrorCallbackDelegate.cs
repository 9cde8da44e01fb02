/*
 * Native callback signature: an error-or-warning flag plus a C message string.
 */
using System.Runtime.InteropServices;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void ErrorCallbackDelegate([MarshalAs(UnmanagedType.U1)] bool isError, sbyte* message);
