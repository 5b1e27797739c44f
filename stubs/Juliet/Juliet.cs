/*
 * Stands in for the request library's builder style: new Juliet(mode).Request.Login() or .Common()
 * gives a request that takes a URL, method and JSON body fields, and Send makes the HTTP request.
 * Send is called on the main thread and its awaits come back to it, so both callbacks run there:
 * success gets the body of a 2xx answer, fail gets {"Status":code,"Message":body} (Status 0 when no
 * answer came).
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JulietUtil.Master
{
    public enum DebugMode
    {
        OFF,
        ON
    }

    public class Juliet
    {
        private readonly DebugMode _debugMode;

        public Juliet(DebugMode debugMode)
        {
            _debugMode = debugMode;
        }

        public JulietRequest Request
        {
            get { return new JulietRequest(_debugMode); }
        }
    }

    public class JulietRequest
    {
        private readonly DebugMode _debugMode;

        public JulietRequest(DebugMode debugMode)
        {
            _debugMode = debugMode;
        }

        public JulietRequestBuilder Login()
        {
            return new JulietRequestBuilder(_debugMode);
        }

        public JulietRequestBuilder Common()
        {
            return new JulietRequestBuilder(_debugMode);
        }
    }

    public class JulietRequestBuilder
    {
        private readonly DebugMode _debugMode;
        private string _url;
        private MethodType _method = MethodType.GET;
        private readonly Dictionary<string, object> _fields = new Dictionary<string, object>();

        public JulietRequestBuilder(DebugMode debugMode)
        {
            _debugMode = debugMode;
        }

        public JulietRequestBuilder SetURL(string url, MethodType method, params object[] args)
        {
            _url = args != null && args.Length > 0 ? string.Format(url, args) : url;
            _method = method;
            return this;
        }

        public JulietRequestBuilder SetUsername(string key, object value)
        {
            _fields[key] = value;
            return this;
        }

        public JulietRequestBuilder SetPassword(string key, object value)
        {
            _fields[key] = value;
            return this;
        }

        public JulietRequestBuilder SetEventAttribute(string key, object value)
        {
            _fields[key] = value;
            return this;
        }

        public async void Send(Action<string> success, Action<string> fail)
        {
            string json = _fields.Count > 0 ? JsonConvert.SerializeObject(_fields) : null;
            var (status, body) = await JulietConfigure.Instance.Send(new HttpMethod(_method.ToString()), _url, json);

            if (_debugMode == DebugMode.ON)
            {
                JulietLogger.Info("Juliet", _method + " " + _url + " " + status + " " + body);
            }

            if (status >= 200 && status < 300)
            {
                success?.Invoke(body);
            }
            else
            {
                var message = new JObject { ["Status"] = status, ["Message"] = body };
                fail?.Invoke(message.ToString(Formatting.None));
            }
        }
    }
}
