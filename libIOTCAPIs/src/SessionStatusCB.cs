/*
 * A cdecl callback that native code calls with a session ID and an error code.
 */
using System.Runtime.InteropServices;

namespace libIOTCAPIs
{
	[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public delegate void SessionStatusCB (int nIOTCSessionID, int nErrorCode);

} //End of namespace
