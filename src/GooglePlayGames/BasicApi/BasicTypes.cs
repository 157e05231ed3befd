namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames.BasicApi.Multiplayer;
    using GooglePlayGames.BasicApi.SavedGame;
    using UnityEngine;
    using UnityEngine.SocialPlatforms;


    /// <summary>
    /// Controls how leaderboards are oriented.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Orients the leaderboard to show the top scores first.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Orients the leaderboard to display the player's scores first.
        /// </summary>
        PlayerCentered = 2,
    }

     /// <summary>
    /// Values that indicate the timespan of the scope of leaderboard to retrieve.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Orients the leaderboard to display the user's scores for the day.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Orients the leaderboard to display the user's scores for the week.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// Orients the leaderboard to display the user's scores for all times.
        /// </summary>
        AllTime = 3,
    }

    /// <summary>
    /// values that indicate the collection to retrieve.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// Get the leaderboard entries for all players.
        /// </summary>
        Public = 1,

        /// <summary>
        /// Get the leaderboard entries for friends and your player only.
        /// </summary>
        Social = 2,
    }

    /// <summary>
    /// With Unknown set to -1, default(VideoCaptureMode) is 0, which is File, not Unknown.
    /// </summary>
    public enum VideoCaptureMode
    {
        /// <summary>
        /// The capture mode is unknown.  This can be returned if there is an
        /// error in communicating with the service.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// The capture mode is for file capture.  Captures will be saved
        /// using the video chooser (video chooser not currently supported).
        /// </summary>
        File = 0,

        /// <summary>
        /// The capture mode is for stream capture.  Captures will be streamed
        /// to YouTube.
        /// </summary>
        Stream = 1,
    }

    /// <summary>
    /// default(VideoQualityLevel) is 0, which is SD, not Unknown.
    /// </summary>
    public enum VideoQualityLevel
    {
        /// <summary>
        /// The quality level of the capture is unknown.  This can be returned if there is an
        /// error in communicating with the service.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Indicates video capture of Standard Definition (SD) quality.
        /// </summary>
        SD = 0,

        /// <summary>
        /// Indicates video capture of High Definition (HD) quality.
        /// </summary>
        HD = 1,

        /// <summary>
        /// Indicates video capture of Extra High Definition (XHD) quality. FullHD (1080p)
        /// on Nexus 5/5X/6P,  Pixel XL/C, GalaxyS6/S7 and Android One. Note that XHD does
        /// not guarantee FullHD on future devices.
        /// </summary>
        XHD = 2,

        /// <summary>
        /// Indicates video capture of FullHD quality.  It is currently supported on
        /// Nexus 5/5X/6P, Pixel XL/C, GalaxyS6/S7 and Android One.
        /// </summary>
        FullHD = 3,
    }

    /// <summary>
    /// No member is 0, so default(VideoCaptureOverlayState) is an unnamed value. Compare against
    /// named members rather than assuming a default.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        /// <summary>
        /// The overlay state is unknown.  This can be returned if there is an
        /// error in communicating with the service.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// The overlay is displayed and ready to start capture.
        /// </summary>
        Shown = 1,

        /// <summary>
        /// Capture has been started.
        /// </summary>
        Started = 2,

        /// <summary>
        /// Capture has been stopped.
        /// </summary>
        Stopped = 3,

        /// <summary>
        /// The overlay has been dismissed.
        /// </summary>
        Dismissed = 4,
    }

    /// <summary>
    /// ReadCacheOrNetwork is 0 and so is the default value.
    /// </summary>
    public enum DataSource
    {
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1,
    }

    /// <summary>
    /// There is no [Flags] attribute, but values can still be combined with |. For example, TOP |
    /// CENTER_HORIZONTAL is 49, an unnamed value. LEFT (3) already contains bit 1, so LEFT |
    /// CENTER_HORIZONTAL stays 3.
    /// </summary>
    public enum Gravity
    {
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1
    }
}
