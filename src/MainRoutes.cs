/*
 * The reserve URLs for events, news, item codes, stamps, the reward box and games. Callers append
 * the rest: "/" + id for one event or game, id + "/games" for an event's games, and the query
 * strings for stamps and item codes.
 */
public class MainRoutes : RouteReserve
{
    public MainRoutes()
    {
        _actionMapper[APIPath.GetAllEvents] = _baseUrlReserve + "events";
        _actionMapper[APIPath.NewsAll] = _baseUrlReserve + "news";
        _actionMapper[APIPath.ItemCodeHistory] = _baseUrlReserve + "itemcodes";
        _actionMapper[APIPath.GetAllStamps] = _baseUrlReserve + "stamps";
        _actionMapper[APIPath.GetEventDetails] = _baseUrlReserve + "events";
        _actionMapper[APIPath.GetGachaCodeRedeem] = _baseUrlReserve + "gachapon";
        _actionMapper[APIPath.GetAllGamesByEvent] = _baseUrlReserve + "events/";
        _actionMapper[APIPath.GetAllGamesDetails] = _baseUrlReserve + "games";
    }
}
