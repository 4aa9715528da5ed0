/*
 * Gets the account email, access token, and an authorization code or ID token for a server client
 * id, and sets a rationale.
 */
namespace GooglePlayGames
{
	internal interface TokenClient
	{
		string GetEmail ();

		string GetAccessToken ();

		string GetAuthorizationCode (string serverClientId);

		string GetIdToken (string serverClientId);

		void SetRationale (string rationale);
	}
}
