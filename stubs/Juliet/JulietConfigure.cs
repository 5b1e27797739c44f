/*
 * Stands in for the request library's settings: the optional header names and values, applied by
 * UpdateHeader to every later request of both request styles, and the one HttpClient they share.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

public class JulietConfigure
{
    private static readonly JulietConfigure _instance = new JulietConfigure();

    // One client for every request; no answer within the timeout counts as a network failure.
    internal static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

    private string[] _keys = new string[0];
    private string[] _values = new string[0];
    private volatile KeyValuePair<string, string>[] _headers = new KeyValuePair<string, string>[0];

    public static JulietConfigure Instance
    {
        get { return _instance; }
    }

    public void SetOptionalKeyHeader(string[] keys)
    {
        _keys = keys ?? new string[0];
    }

    public void SetOptionalValueHeader(string[] values)
    {
        _values = values ?? new string[0];
    }

    public void UpdateHeader()
    {
        var headers = new List<KeyValuePair<string, string>>();
        for (int i = 0; i < _keys.Length && i < _values.Length; i++)
        {
            if (_values[i] != null)
            {
                headers.Add(new KeyValuePair<string, string>(_keys[i], _values[i]));
            }
        }
        _headers = headers.ToArray();
    }

    internal void ApplyHeaders(HttpRequestMessage request)
    {
        foreach (var header in _headers)
        {
            request.Headers.TryAddWithoutValidation(header.Key, header.Value);
        }
    }
}
