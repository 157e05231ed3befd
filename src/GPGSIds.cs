using GooglePlayGames.BasicApi;

/// <summary>
/// Per-game constants and configurations for game services.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// A const is copied into each caller at compile time, so rebuild every caller after changing
    /// it.
    /// </summary>
    public const string leaderboard_levels_completed = "LEADERBOARD_ID_PLACEHOLDER";
}
