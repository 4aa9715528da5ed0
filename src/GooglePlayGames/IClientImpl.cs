/*
 * Client hooks to fetch player stats through a native API client pointer with a status-code
 * callback, and to create token clients and platform configuration.
 */
using System;
using GooglePlayGames.Native.PInvoke;
namespace GooglePlayGames
{
	internal interface IClientImpl
	{
		void GetPlayerStats (IntPtr apiClient, System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, PlayGamesLocalUser.PlayerStats> callback);

		TokenClient CreateTokenClient (bool reset);

		GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration ();
	}
}
