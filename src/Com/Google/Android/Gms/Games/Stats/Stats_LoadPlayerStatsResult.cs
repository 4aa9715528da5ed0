/*
 * A load result that carries its status and the loaded player stats.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats {
	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result {
		PlayerStats getPlayerStats ();
	}
}
