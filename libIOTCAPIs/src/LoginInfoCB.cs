/*
 * A cdecl callback through which native code reports login information as one unsigned value.
 */
using System.Runtime.InteropServices;

namespace libIOTCAPIs
{
	[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public delegate void LoginInfoCB (uint nLoginInfo);

} //End of namespace
