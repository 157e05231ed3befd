// Plain declarations of the Google Play Games and Android Gms types that the interfaces in
// src/GooglePlayGames and src/Com name. They are stand-ins for that service's SDK; nothing in the
// game calls them, they only have to compile.
namespace GooglePlayGames
{
    public class PlatformConfiguration { }
    public class TokenClient { }
}

namespace GooglePlayGames.OurUtils { public static class Logger { } }

namespace GooglePlayGames.Native.PInvoke { public static class NativeClient { } }

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration { }
    public enum CommonStatusCodes { Success = 0 }
    public enum ResponseStatus { Success = 1 }
    public class PlayerStats { }
}

namespace GooglePlayGames.BasicApi.Multiplayer { public class Invitation { } }

namespace GooglePlayGames.BasicApi.SavedGame { public interface ISavedGameMetadata { } }

namespace GooglePlayGames.BasicApi.Events { public interface IEvent { } }

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class PendingResult<R> { }
    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
    public interface PlayerStats { }
}
