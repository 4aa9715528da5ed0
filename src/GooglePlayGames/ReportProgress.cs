/*
 * Delegate type that reports progress for an id and calls back with success.
 */
using System;

namespace GooglePlayGames
{
	internal delegate void ReportProgress (string id, double progress, System.Action<bool> callback);
}
