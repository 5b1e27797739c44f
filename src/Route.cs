/*
 * Maps each APIPath to its URL. The constructor reads the api base and version from the settings
 * so that subclasses can build their URLs from _baseUrl and _version.
 */
using System.Collections.Generic;

public class Route
{
    protected Dictionary<APIPath, string> _actionMapper = new Dictionary<APIPath, string>();
    protected string _baseUrl;
    protected string _version;

    public Route()
    {
        ServerSettings settings = ServerSettings.Load();
        _baseUrl = settings.api;
        _version = settings.version;
    }

    public string ReadUrl(APIPath path)
    {
        return _actionMapper[path];
    }
}
