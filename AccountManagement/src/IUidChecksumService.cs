/*
 * Declares checking a combined UID-and-checksum string and deriving a remote control code from it.
 */
namespace AccountManagement
{
	public interface IUidChecksumService
	{
		bool Validate(string uidAndChecksum);

		string GenerateRemoteControlCode(string uidAndChecksum);
	}
}
