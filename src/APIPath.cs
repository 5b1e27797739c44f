/// <summary>
/// Keys for every request the client can make, from login and rounds through boards, stamps, news,
/// events, games and item codes.
/// </summary>
public enum APIPath
{
    Login,
    LoadUserHistory,
    LoadUserStamp,
    LoadRound,
    RedeemItemCode,
    LoadBoard,
    LoadNews,
    Logout,
    Signup,
    ForgotPassword,
    LoadDrawedNumber,
    CreateBoard,
    GetTime,
    UpdateBoard,
    AppConfig,
    LoadUserHistoryItemCode,
    NewsAll,
    GetAllStamps,
    GetAllEvents,
    GetEventDetails,
    ItemCodeHistory,
    GetAllGames,
    GetAllGamesDetails,
    GetGachaCodeRedeem,
    LoginV2,
    GetAllGamesByEvent
}
