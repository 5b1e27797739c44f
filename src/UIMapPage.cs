/*
 * Shows the event's map picture, from the map URL saved with the event details.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIMapPage : Page
{
    [SerializeField] private RawImage mapImage;

    public void InitMap()
    {
        StartCoroutine(LoadImage(Credential.MAP_URL));
    }

    IEnumerator LoadImage(string url)
    {
        var www = new WWW(url);
        yield return www;
        mapImage.texture = www.texture;
    }
}
