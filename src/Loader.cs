/*
 * Loads a texture or a text file as a coroutine, either from Resources or over HTTP, and hands the
 * result to the callback. The callback type picks which kind is loaded. Local loads finish within
 * the StartCoroutine call because they never yield, while HTTP loads report after the request
 * completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Loader : MonoBehaviour
{
    public enum RequestTypeEnum {
        Local = 0,
        Http = 1
    }

    public void Load(RequestTypeEnum requestType, string url, System.Action<Texture> callback)
    {
        StartCoroutine(StartLoadTexture(requestType, url, callback));
    }
    public void Load(RequestTypeEnum requestType, string url, System.Action<string> callback)
    {
        StartCoroutine(StartLoadFile(requestType, url, callback));
    }

    private IEnumerator StartLoadTexture(RequestTypeEnum requestType, string url, System.Action<Texture> callback)
    {
        switch (requestType)
        {
            case RequestTypeEnum.Local:
                // Resources.Load takes a path relative to a Resources folder, without the file
                // extension.
                Texture data = Resources.Load<Texture>(url);
                if (callback != null)
                {
                    callback(data);
                }
                break;
            case RequestTypeEnum.Http:
                UnityWebRequest www = UnityWebRequestTexture.GetTexture(url);
                yield return www.SendWebRequest();

                // A network failure or an error status is reported as null, so the callback must
                // accept null.
                if (www.isNetworkError || www.isHttpError)
                {
                    callback(null);
                }
                else
                {
                    // The request was made with UnityWebRequestTexture, so its handler is a
                    // DownloadHandlerTexture.
                    Texture texture = ((DownloadHandlerTexture)www.downloadHandler).texture;
                    callback(texture);
                }
                www.Dispose();
                break;
        }
    }

    private IEnumerator StartLoadFile(RequestTypeEnum requestType, string url, System.Action<string> callback)
    {
        switch (requestType)
        {
            case RequestTypeEnum.Local:
                TextAsset data = Resources.Load<TextAsset>(url);
                // The TextAsset must exist at url, because its text is read directly.
                callback(data.text);
                break;
            case RequestTypeEnum.Http:
                UnityWebRequest www = UnityWebRequest.Get(url);
                yield return www.SendWebRequest();

                if (www.isNetworkError || www.isHttpError)
                {
                    callback(null);
                }
                else
                {
                    callback(www.downloadHandler.text);
                }
                www.Dispose();
                break;
        }
    }
}
