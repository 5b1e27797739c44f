/*
 * Declares the client's requests to the event server: sign-in, token check, user history and
 * stamps, bingo rounds, boards and drawn numbers, item codes, events, news and games. Most
 * requests come in two forms. One is void and reports through optional string callbacks. The other
 * is a Task that yields a typed response to await. Round-scoped calls take the round ID, and
 * user-scoped calls take the exeId string.
 */
using System.Threading.Tasks;


/// <summary>
/// Login and ValidateToken return nothing and take no callbacks, so neither hands a result back to
/// its caller.
/// </summary>
public interface IRequest
{
    void Login(RequestLogin request);
    void ValidateToken(RequestLogin request);
    /// <summary>
    /// The UWR form passes raw response text to SuccessCallback or FailCallback. Both default to
    /// null, so a caller may omit either one.
    /// </summary>
    void LoadUserHistoryUWR(string exeId, System.Action<string> SuccessCallback = null, System.Action<string> FailCallback = null);
    /// <summary>
    /// The awaitable counterpart of the request above, yielding a parsed ResponseUserHistory in
    /// place of raw text.
    /// </summary>
    Task<ResponseUserHistory> LoadUserHistory(string exeId);
    void LoadBoardUWR(int roundId, string exeId, System.Action<string> SuccessCallback = null, System.Action<string> FailCallback = null);
    /// <summary>
    /// Creating and updating a board take the same three inputs: round ID, game number and exeId.
    /// </summary>
    void CreateBoardUWR(int roundId, int game, string exeId, System.Action<string> SuccessCallback = null, System.Action<string> FailCallback = null);
    void UpdateBoardUWR(int roundId, int game, string exeId, System.Action<string> SuccessCallback = null, System.Action<string> FailCallback = null);
    void LoadDrawedNumbersUWR(int roundId, System.Action<string> SuccessCallback = null, System.Action<string> FailCallback = null);
    /// <summary>
    /// Needs no round ID, since it looks the round up rather than acting on a known one.
    /// </summary>
    void LoadRoundUWR(System.Action<string> SuccessCallback = null, System.Action<string> FailCallback = null);
    Task<ResponseBoard> LoadBoard(int roundId, string exeId);
    Task<ResponseBoard> CreateBoard(int roundId, int game, string exeId);
    Task<ResponseBoard> UpdateBoard(int roundId, int game, string exeId);
    Task<ResponseRound> LoadRound();
    Task<ResponseDrawedNumbers> LoadDrawedNumbers(int roundId);
    /// <summary>
    /// Takes no callbacks, so the config result cannot come back through this call.
    /// </summary>
    void LoadAppConfig();
    void LoadUserStampUWR(string exeId, System.Action<string> SuccessCallback = null, System.Action<string> FailCallback = null);
    Task<ResponseUserStamp> LoadUserStamp(string exeId);
    /// <summary>
    /// Both redeem forms take the exeId and a game number.
    /// </summary>
    Task<ResponseRandomItemCode> RedeemItemCode(string exeId, int game);
    void RedeemItemCodeUWR(string exeId, int game, System.Action<string> SuccessCallback = null, System.Action<string> FailCallback = null);
    void LoadUserUserHistoryItemCodeUWR(string exeId, System.Action<string> SuccessCallback = null, System.Action<string> FailCallback = null);
    void Signup();
    void ForgotPassword();
    /// <summary>
    /// From here on, each request has only the callback form, with no Task counterpart.
    /// </summary>
    void LoadGetAllEvents(System.Action<string> SuccessCallback = null, System.Action<string> FailCallback = null);
    void LoadGetAllNews(System.Action<string> SuccessCallback = null, System.Action<string> FailCallback = null);
    void GetItemCodeHistory(System.Action<string> SuccessCallback = null, System.Action<string> FailCallback = null);
    void GetAllStamp(System.Action<string> SuccessCallback = null, System.Action<string> FailCallback = null);
    void GetEventDetails(int eventID, System.Action<string> SuccessCallback = null, System.Action<string> FailCallback = null);
    void GetAllGames(System.Action<string> SuccessCallback = null, System.Action<string> FailCallback = null);
    void GetGameDetails(int gameid, System.Action<string> successCallback = null, System.Action<string> failCallback = null);
}
