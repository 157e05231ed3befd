namespace Com.Google.Android.Gms.Games.Stats {
    /// <summary>
    /// Provides access to a player's stats.
    /// </summary>
    public interface Stats
    {

      /// <summary>
      /// Loads the signed in player's stats.
      /// </summary>
      /// <param name="googleApiClient"> The client to use for the call. </param>
      /// <param name="forceReload"> True if reloading is allowed, false otherwise. </param>
      Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
    }

    /// <summary>
    /// The results for a request to load the player's stats.
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
    {
        /// <summary>
        /// The status comes from the inherited getStatus, so a failed load can be detected before
        /// this is read.
        /// </summary>
        PlayerStats getPlayerStats();
    }

}
