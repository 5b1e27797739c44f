/// <summary>
/// Fills the inherited _actionMapper with the URL for each APIPath. The constructor reads
/// GameController.Instance.Mode, so that instance must be available whenever a route is built, but
/// none of the switch branches sets anything. Most entries join _baseUrl, _version and a path,
/// while Login and LoginV2 leave out _version. News, Signup and ForgotPassword use fixed absolute
/// addresses that do not depend on _baseUrl. Callers fill the numbered placeholders: formatting
/// CreateBoard with round 3, game 2 and player 7 gives _baseUrl + _version +
/// "/rounds/3/games/2/players/7". UpdateBoard uses the same template.
/// </summary>
public class BingoRoute : Route
{
    public BingoRoute()
    {
        switch (GameController.Instance.Mode)
        {
            case Mode.Local:
                {
                    break;
                }
            case Mode.Production:
                {
                    break;
                }
            case Mode.Staging:
                {
                    break;
                }
        }
        _actionMapper[APIPath.Login] = _baseUrl + "auth/login";
        _actionMapper[APIPath.LoadUserHistory] = _baseUrl + _version + "/players/{0}/histories";
        _actionMapper[APIPath.LoadUserStamp] = _baseUrl + _version + "/stamper/users/{0}";
        _actionMapper[APIPath.RedeemItemCode] = _baseUrl + _version + "/stamper/users/{0}/redeem";
        _actionMapper[APIPath.LoadUserHistoryItemCode] = _baseUrl + _version + "/players/{0}/historyItemCodes";
        _actionMapper[APIPath.LoadBoard] = _baseUrl + _version + "/rounds/{0}/players/{1}";
        _actionMapper[APIPath.CreateBoard] = _baseUrl + _version + "/rounds/{0}/games/{1}/players/{2}";
        _actionMapper[APIPath.UpdateBoard] = _baseUrl + _version + "/rounds/{0}/games/{1}/players/{2}";
        _actionMapper[APIPath.LoadRound] = _baseUrl + _version + "/rounds";
        _actionMapper[APIPath.LoadDrawedNumber] = _baseUrl + _version + "/rounds/{0}/draws";
        _actionMapper[APIPath.GetTime] = _baseUrl + _version + "/server/time";
        _actionMapper[APIPath.AppConfig] = _baseUrl + _version + "/server/appconfig";
        _actionMapper[APIPath.LoadNews] = "https://cms.news-portal.example/api/categories/slug/event-offline/tags/offline-event/limit/5";
        _actionMapper[APIPath.Signup] = "https://accounts.portal.example/site/register";
        _actionMapper[APIPath.ForgotPassword] = "https://accounts.portal.example/site/forgotpassword";
        _actionMapper[APIPath.LoginV2] = _baseUrl + "v2/auth/login";
    }
}
