/*
 * Generic callback that receives a result of any type implementing Result through onResult.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api {
	public interface ResultCallback<R> where R : Result {
		void onResult (R arg_Result_1);
	}
}
