/*
 * Stands in for the request library's settings: the optional header names and values, applied by
 * UpdateHeader to every later request of both request styles, and the one HttpClient they share.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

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

    /// <summary>
    /// Sends one request of either style with the configured headers: the HTTP status and body,
    /// or status 0 and the error's message when no answer came.
    /// </summary>
    internal async Task<(int Status, string Body)> Send(HttpMethod method, string url, string json, string authorization = null)
    {
        try
        {
            using (var request = new HttpRequestMessage(method, url))
            {
                if (!string.IsNullOrEmpty(json))
                {
                    request.Content = new StringContent(json, Encoding.UTF8, "application/json");
                }
                if (authorization != null)
                {
                    request.Headers.TryAddWithoutValidation("Authorization", authorization);
                }
                foreach (var header in _headers)
                {
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                using (var response = await Client.SendAsync(request).ConfigureAwait(false))
                {
                    return ((int)response.StatusCode, await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                }
            }
        }
        catch (Exception e)
        {
            return (0, e.Message);
        }
    }
}
