/*
 * Shows and hides one UI page through its CanvasGroup, using the transition picked by style. Open
 * and Close only set the on and off flags and the raycast blocking. Update then advances the
 * chosen transition each frame until it reaches OnOpen or OnClose. Those two set the final canvas
 * state and clear the flag. Each then invokes the pending content callback with ContentCallback,
 * and then the loading callback, each once, clearing it so a later transition does not fire it
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Page : MonoBehaviour
{
    [Header("Canvas")]
    [SerializeField] CanvasGroup canvas;

    [Header("Setting")]

    [SerializeField] Style style;

    [SerializeField] bool on;
    [SerializeField] bool off;

    //Page Info
    [SerializeField] private Action loadingCallback;
    [SerializeField] private Action<Content> callback;
    [SerializeField] private Content contentCallback;

    public Action<Content> Callback { get { return callback; } set { callback = value; } }
    public Content ContentCallback { get { return contentCallback; } set { contentCallback = value; } }
    public Action LoadingCallback { get { return loadingCallback; } set { loadingCallback = value; } }

    [SerializeField] float speedOn = 10;
    [SerializeField] float speedOff = 10;
    private bool isSliding = false;

    public PageInfo PageInfo;

    private const string TAG = "Page";

    void Start()
    {
        // Replaces any serialized canvas with the CanvasGroup on this object, so it must sit on
        // the same GameObject.
        canvas = GetComponent<CanvasGroup>();
    }

    public void Open()
    {
        //Flow
        on = true;
        off = false; // a close still pending (reopening the current page) must not win
        canvas.blocksRaycasts = true;
    }

    public void Close()
    {
        //Flow
        off = true;
        canvas.blocksRaycasts = false;
    }

    /// <summary>
    /// A Style outside the three handled values falls back to Fade.
    /// </summary>
    public void Update()
    {
        switch (style)
        {
            case Style.Fade:
                Fade();
                break;
            case Style.Slide:
                Slide();
                break;
            case Style.Overlap:
                Overlap();
                break;
            default:
                Fade();
                break;
        }
    }

    void Fade()
    {
        // An opening page takes precedence over a pending close. At speedOn 10 and 60 frames a
        // second, alpha rises about 0.17 per frame, so it reaches 1 in about six frames and then
        // OnOpen clears the flag.
        if (on)
        {
            if (canvas.alpha < 1)
            {
                canvas.alpha += Time.deltaTime * speedOn;
            }
            else
            {
                OnOpen();  //Flow
            }
        }
        else if (off)
        {
            if (canvas.alpha > 0)
            {
                canvas.alpha -= Time.deltaTime * speedOff;
            }
            else
            {
                OnClose(); //Flow
            }
        }
    }

    void Overlap()
    {
        // Overlap has no animation: the page snaps open or shut on the next frame.
        if (on)
        {
            OnOpen();
        }
        else if (off)
        {
            OnClose();
        }
    }

    void Slide()
    {
        // While a slide coroutine runs, new frames do not start another one; OnOpen or OnClose
        // resets the guard.
        if (isSliding)
        {
            return;
        }
        if (on)
        {
            StartCoroutine("Sliding");
        }
        if (off)
        {
            StartCoroutine("Sliding");
        }
    }

    IEnumerator Sliding()
    {
        isSliding = true;

        RectTransform rect = GetComponent<RectTransform>();
        if (on)
        {
            // An opening page starts one panel width to the right and moves to the last sibling so
            // it draws over the others before sliding in.
            rect.anchoredPosition = new Vector2(rect.rect.width, 0);
            rect.transform.SetAsLastSibling();
            canvas.alpha = 1;
        }

        float elapsedTime = 0f;
        float time = 0.5f;

        Vector2 startPos = rect.anchoredPosition;
        // Opening slides to the anchored origin; closing slides back out to one width right.
        Vector2 targetPos = on ? new Vector2() : new Vector2(rect.rect.width, 0);

        while (elapsedTime < time)
        {
            float t = elapsedTime / time;
            // Smootherstep easing, 6t⁵−15t⁴+10t³: at t 0.25 it gives about 0.10, at 0.5 exactly
            // 0.5, so motion starts and ends slowly.
            t = t * t * t * (t * (6f * t - 15f) + 10f);

            rect.anchoredPosition = Vector2.Lerp(startPos, targetPos, t);

            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // The loop can stop short of t 1, so the position is snapped to the exact target.
        rect.anchoredPosition = targetPos;

        if (off)
        {
            canvas.blocksRaycasts = false;
            OnClose();
        }

        if (on)
        {
            OnOpen();
            canvas.blocksRaycasts = true;
        }
    }


    void CanvasChangeState(bool isOpen)
    {
        canvas.interactable = isOpen;
        canvas.blocksRaycasts = isOpen;
        canvas.alpha = (isOpen == false) ? 0 : 1;
    }

    public void OnOpen()
    {
        on = false;
        CanvasChangeState(true);
        isSliding = false;

        // The content callback runs on both open and close, whichever finishes first after it is
        // assigned.
        if (this.Callback != null)
        {
            this.Callback(ContentCallback);
            this.Callback = null;
        }

        if (LoadingCallback != null)
        {
            LoadingCallback();
            LoadingCallback = null;
        }
    }

    public void OnClose()
    {
        off = false;
        CanvasChangeState(false);
        isSliding = false;

        if (this.Callback != null)
        {
            this.Callback(ContentCallback);
            this.Callback = null;
        }

        if (LoadingCallback != null)
        {
            LoadingCallback();
            LoadingCallback = null;
        }
    }
}
