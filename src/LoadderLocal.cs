/*
 * Synchronously loads a text asset's contents or a texture from Resources and passes it straight
 * to the callback.
 */
using UnityEngine;

public class LoadderLocal {

    public static void Load(string url, System.Action<string> callback) {
        TextAsset data = Resources.Load<TextAsset>(url);
        string str = data.text;
        callback(str);
    }

    public static void Load(string url, System.Action<Texture> callback)
    {
        Texture data = Resources.Load<Texture>(url);
        callback(data);
    }
}
