/*
 * Slides the menu panel in from the left or back out over a short time. Play flips
 * isMenuOpening, so the next Play goes the other way.
 */
using System.Collections;
using UnityEngine;

public class Swipe : MonoBehaviour
{
    public RectTransform menuRect;
    public Vector2 openPosition;
    public Vector2 closePosition;
    public float duration = 0.3f;
    public bool isMenuOpening;

    public void Play()
    {
        isMenuOpening = !isMenuOpening;
        StopAllCoroutines();
        StartCoroutine(Sliding(isMenuOpening ? openPosition : closePosition));
    }

    IEnumerator Sliding(Vector2 targetPos)
    {
        Vector2 startPos = menuRect.anchoredPosition;
        float elapsedTime = 0f;
        while (elapsedTime < duration)
        {
            menuRect.anchoredPosition = Vector2.Lerp(startPos, targetPos, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        menuRect.anchoredPosition = targetPos;
    }
}
