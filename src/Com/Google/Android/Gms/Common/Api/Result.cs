/*
 * Lets a result object report its Status; the stats load result extends it.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api {
	public interface Result {
		Status getStatus ();
	}
}
