namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.OurUtils;
    using GooglePlayGames.Native.PInvoke;
    using UnityEngine.SocialPlatforms;

    /// <summary>
    /// The bool callback receives the outcome of reporting progress for the given id.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress,
            System.Action<bool> callback);

    /// <summary>
    /// Define the operations that the PlayGamesPlatform needs to support.
    /// This allows multiple client implemntations to co-exist, even within
    /// the same app domain.  This makes testing easier, and can also allow
    /// the platform to choose the appropriate implementation at runtime
    /// dependeing on external factors.
    /// </summary>
    internal interface IClientImpl
    {

        /// <summary>
        /// Creates the a platform configuration which can be used
        /// to create a new instance of PlayGamesPlatform.
        /// </summary>
        /// <param name="clientConfig">Client config.</param>
        PlatformConfiguration CreatePlatformConfiguration(
            PlayGamesClientConfiguration clientConfig);

        /// <summary>
        /// Creates the token client.  The token client is a helper class
        /// that will handle the async fetching if server tokens and emails
        /// related to the Google Plus sign-in credentials.
        /// </summary>
        /// <returns>The token client.</returns>
        /// <param name="reset">If set to <c>true</c>, reset the
        /// cached values.</param>
        TokenClient CreateTokenClient(bool reset);

        /// <summary>
        /// apiClient is a raw native pointer and must refer to a live client. Gravity values
        /// combine as android.view.Gravity values do.
        /// </summary>
        void SetGravityForPopups(System.IntPtr apiClient, Gravity gravity);

        /// <summary>
        /// Stats arrive only through the callback, together with a status code that should be
        /// checked first.
        /// </summary>
        void GetPlayerStats(System.IntPtr apiClientPtr,
            System.Action<CommonStatusCodes, PlayerStats> callback);
    }
}
