/*
 * A cdecl callback given a native pointer to search results and the array length, returning an int
 * to native code.
 */
using System;
using System.Runtime.InteropServices;

namespace libIOTCAPIs
{
	[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public delegate int IOTCSearchDeviceResultCB (IntPtr psSearchDeviceInfo, int nArrayLength);

} //End of namespace
