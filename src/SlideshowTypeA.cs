/*
 * Auto-advances a horizontal strip of news items. A coroutine waits, eases the content to the next
 * page, highlights the matching dot and then restarts itself. Dragging sets hasDrag, which halts
 * the running loop. On release, ChangeState starts a new run that snaps to the nearest stored page
 * position instead of waiting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SlideshowTypeA: MonoBehaviour {

	#region    Public Variables
	public RectTransform contentRect;
	public RectTransform dotRect;
	public GameObject dotPref;
	public GameObject newsPref;
	#endregion

	#region    Private Variables
	private int newsIndex = 0;
	private int maxNews = 0;
	private bool hasDrag;
	private float startingDrag;
	private float lastContentPosX;
	private static SlideshowTypeA _instance;
	private List<float> newsPositions = new List<float>();
	private List<Image> dots = new List<Image>();
	private float freezeTime = 2;
	private float lerpTime = 1;
	private Color dotColor = new Color();
	#endregion

	#region    Singleton
	public static SlideshowTypeA Instance {
		get {
			return _instance;
		}
	}
	#endregion

	// Use this for initialization
	void Start () {
		_instance = this;
	}

	public void SetContent(NewsObjs newsObjs) {
		StopAllCoroutines();
		ClearContent();
		for (int i = 0; i < newsObjs.news.Count; i++) {
			News news = newsObjs.news[i];
			GameObject slide = Instantiate(newsPref, contentRect.transform, false);
			slide.GetComponent<RectTransform>().anchoredPosition = new Vector2(contentRect.rect.width * i, 0);
			slide.GetComponent<Button>().onClick.AddListener(() => UIController.Instance.OnClickNewsDetail(news));
			StartCoroutine(LoadImage(news.image_url, slide.GetComponent<RawImage>()));
			newsPositions.Add(contentRect.rect.width * i);
		}
		CreateDots();
		StartCoroutine(RunContent());
	}

	void ClearContent() {
		// Detached first, since Destroy only takes effect after the frame and CreateDots counts
		// the children.
		List<Transform> children = new List<Transform>();
		foreach (Transform child in contentRect.transform) {
			children.Add(child);
		}
		foreach (Image dot in dots) {
			children.Add(dot.transform);
		}
		foreach (Transform child in children) {
			child.SetParent(null);
			Destroy(child.gameObject);
		}
		dots.Clear();
		newsPositions.Clear();
		newsIndex = 0;
		maxNews = 0;
		contentRect.anchoredPosition = Vector2.zero;
		dotPref.SetActive(true);
	}

	IEnumerator LoadImage(string url, RawImage image) {
		var www = new WWW(url);
		yield return www;
		image.texture = www.texture;
	}

	void CreateDots() {
		List<RectTransform> rects = new List<RectTransform>();
		// GetComponentsInChildren lists contentRect itself first, so that entry is removed. Every
		// remaining descendant RectTransform gets a dot, not only the direct children.
		contentRect.GetComponentsInChildren<RectTransform>(rects);
		rects.RemoveAt(0);
		for (int i = 0; i < rects.Count; i++) {
			GameObject newDot = Instantiate(dotPref, dotRect.transform, false);
			RectTransform rect = dotPref.GetComponent<RectTransform>();
			newDot.GetComponent<RectTransform>().sizeDelta = new Vector2(rect.rect.width, rect.rect.height);
			dots.Add(newDot.GetComponent<Image>());
			maxNews++;
		}
		dotPref.SetActive(false);
		ColorUtility.TryParseHtmlString("#F08C2EFF", out dotColor);
		dots[0].color = dotColor;
	}

	IEnumerator RunContent(bool isUp = false) {
		float time = 0;
		// Waits freezeTime (2 s) before moving. A release run (isUp) skips the wait, and a drag
		// cuts it short.
		while (time < freezeTime && !hasDrag && !isUp) {
			time += Time.deltaTime;
			yield return null;
		}
		if (!hasDrag) {
			newsIndex++;
			// Wraps past the last item: with 3 items, index 2 becomes 3 and then 0.
			if (newsIndex >= maxNews) {
				newsIndex = 0;
			}
			HighlightDot();
		}
		// Start lerp
		float elapsedTime = 0f;
		Vector2 startPos = contentRect.anchoredPosition;
		Vector2 targetPos;
		if (!isUp) {
			targetPos = new Vector2 (-contentRect.rect.width * newsIndex, 0);
		} else {
			// On release, the increment above is overwritten by the page nearest the current
			// offset. The returned position is negated because the content moves left.
			targetPos = new Vector2(GetCloseContentPosition() *-1, 0);
		}
		while (elapsedTime < lerpTime && !hasDrag) {
			float t = elapsedTime / lerpTime;
			// Smootherstep easing: at t = 0.5 the curve gives 0.5, and the speed is zero at both
			// ends.
			t = t * t * t * (t * (6f * t - 15f) + 10f);
			contentRect.anchoredPosition =  Vector2.Lerp(startPos, targetPos, t);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		if (!hasDrag) {
			contentRect.anchoredPosition = targetPos;
			// Snaps to the exact target and chains the next cycle. A drag during the lerp ends
			// this coroutine without restarting it.
			StartCoroutine (RunContent ());
		}
	}

	// Item Index
	void HighlightDot() {
		for(int i = 0; i < dots.Count; i++) {
			if (i == newsIndex) {
				dots[i].color = dotColor;
			} else {
				dots[i].color = Color.white;
			}
		}
	}

	public void ChangeState (bool state) {
		hasDrag = state;
		if (!hasDrag) {
			StartCoroutine(RunContent(true));
		}
	}

	public void SetStartingDrag(float posX) {
		startingDrag = posX;
		lastContentPosX = contentRect.anchoredPosition.x;
	}

	// Update Drag
	public void UpdateContentPosition(float posX) {
		// Follows the pointer from where the drag began. With content at -500, a press at x 300
		// and a move to 200 gives -500 - 100 = -600.
		contentRect.anchoredPosition = new Vector2(lastContentPosX - (startingDrag - posX), contentRect.anchoredPosition.y);
	}

	// Check Index
	float GetCloseContentPosition () {
		float curDistanceTarget = 0;
		int tempNewsIndex = 0;
		for (int i = 0; i < newsPositions.Count; i++) {
			// Index 0
			if (i == 0 || (Mathf.Abs (contentRect.anchoredPosition.x * -1 - newsPositions[i]) < curDistanceTarget)) {
				curDistanceTarget = Mathf.Abs (contentRect.anchoredPosition.x * -1 - newsPositions[i]);
				tempNewsIndex = i;
			}
		}
		newsIndex = tempNewsIndex;
		HighlightDot();
		return newsPositions[tempNewsIndex];
	}

}
