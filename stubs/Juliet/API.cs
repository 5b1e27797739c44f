/*
 * Stands in for the request library's awaitable style: each request returns the HTTP status, the
 * body, and StatusCodeItemRedeem (the body's top-level "code" when it has one, else the HTTP
 * status). When no answer came, StatusCode is RequestTimeout.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JulietUtil.API
{
    /// <summary>
    /// Every request method funnels into Request, which sends through JulietConfigure's shared
    /// client and then fills an APIResponse. A Basic header (EXE ID and access token) is added only
    /// after InitializeBasicAuth has run, and never for RequestLogin.
    /// </summary>
    public class APIResponse
    {
        public HttpStatusCode StatusCode;
        public string Data;
        public int StatusCodeItemRedeem;
    }

    public class API
    {
        private string _basicAuth;

        public void InitializeBasicAuth(string accessToken, string exeId)
        {
            _basicAuth = Convert.ToBase64String(Encoding.UTF8.GetBytes(exeId + ":" + accessToken));
        }

        public Task<APIResponse> RequestGet(string url, string json)
        {
            return Request(HttpMethod.Get, url, json, true);
        }

        public Task<APIResponse> RequestPut(string url, string json)
        {
            return Request(HttpMethod.Put, url, json, true);
        }

        public Task<APIResponse> RequestPatch(string url, string json)
        {
            return Request(HttpMethod.Patch, url, json, true);
        }

        public Task<APIResponse> RequestPost(string url, string json)
        {
            return Request(HttpMethod.Post, url, json, true);
        }

        // A POST without the basic authorisation; the third argument is not used.
        public Task<APIResponse> RequestLogin(string url, string json, object options)
        {
            return Request(HttpMethod.Post, url, json, false);
        }

        private async Task<APIResponse> Request(HttpMethod method, string url, string json, bool withAuth)
        {
            var (status, body) = await JulietConfigure.Instance.Send(method, url, json, withAuth && _basicAuth != null ? "Basic " + _basicAuth : null);
            var reply = new APIResponse
            {
                StatusCode = status == 0 ? HttpStatusCode.RequestTimeout : (HttpStatusCode)status,
                Data = body
            };
            reply.StatusCodeItemRedeem = ReadCode(reply.Data, (int)reply.StatusCode);
            return reply;
        }

        private static int ReadCode(string data, int httpCode)
        {
            try
            {
                var body = JToken.Parse(data) as JObject;
                var code = body?["code"];
                if (code != null && code.Type == JTokenType.Integer)
                {
                    return (int)code;
                }
            }
            catch (JsonException)
            {
            }
            return httpCode;
        }
    }
}
