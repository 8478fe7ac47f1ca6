/*
 * Declares an internal interface that returns the email and tokens, two of them for a server
 * client id.
 */
using UnityEngine;

namespace GooglePlayGames
{
	internal interface TokenClient
	{

		string GetEmail();

		string GetAccessToken();

		string GetAuthorizationCode(string serverClientId);

		string GetIdToken(string serverClientId);

	}
}
