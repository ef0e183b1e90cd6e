/*
 * Declares a token store: set from a string, read back as TutkToken, cleared.
 */
namespace AccountManagement
{
	public interface ITokenProvider
	{
		TutkToken GetToken();

		void SetToken(string token);

		void Clear();
	}
}
