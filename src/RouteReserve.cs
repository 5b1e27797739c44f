/*
 * A route whose URLs start at the reserve base from the settings; ReadUrlReserve reads them.
 */
public class RouteReserve : Route
{
    protected string _baseUrlReserve;

    public RouteReserve()
    {
        _baseUrlReserve = ServerSettings.Load().reserve;
    }

    public string ReadUrlReserve(APIPath path)
    {
        return _actionMapper[path];
    }
}
