namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// Chooses between speed and freshness for loads. The first member is the enum's default and
	/// allows cached, possibly stale data.
	/// </summary>
	public enum DataSource
	{
		/// <summary>
		/// Specifies that the results may contain data from the cache. Note
		/// that this might return stale data. Clients can specify this option
		/// to return quickly, for example when showing the data to the user.
		/// </summary>
		ReadCacheOrNetwork,
		/// <summary>
		/// Specifies that the results should never contain data from the cache.
		/// For example, this option can be used when the user explicitly requests
		/// a solid refresh of the data, or if semantically, the calling code
		/// needs or expects to work with current data rather than cached data.
		/// </summary>
		ReadNetworkOnly,
	}
}
