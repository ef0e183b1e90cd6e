/*
 * A cdecl callback type that native code calls with a session ID and a connection mode.
 */
using System.Runtime.InteropServices;

namespace libIOTCAPIs
{
	[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public delegate void ConnectModeChangeCB (int nIOTCSessionID, uint nConnMode);

} //End of namespace
