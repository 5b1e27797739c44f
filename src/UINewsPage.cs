/*
 * Shows one news item: its title, detail and picture.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UINewsPage : Page
{
    [Header("UI")]
    [SerializeField] private Text titleText;
    [SerializeField] private Text detailText;
    [SerializeField] private RawImage picture;

    public void SetContent(News news)
    {
        titleText.text = news.title;
        detailText.text = news.detail;
        // Clears the last item's picture, so it does not stay on screen while the new one
        // downloads.
        picture.texture = null;
        StartCoroutine(LoadImage(news.image_url));
    }

    IEnumerator LoadImage(string url)
    {
        var www = new WWW(url);
        // Waits until the download finishes, so the texture is read only once it is ready.
        yield return www;
        picture.texture = www.texture;
    }
}
