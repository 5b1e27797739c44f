/*
 * Slides a banner strip page by page. Play sets the start page, and every defineTime seconds
 * Update advances to the next index, wrapping after the last registered banner.
 */
using System.Collections.Generic;
using UnityEngine;

public class BannerSlider : MonoBehaviour {

    [SerializeField]
    private RectTransform slider;

    [Header("Banner")]
    [SerializeField]
    private bool isSlide;

    [SerializeField]
    private float time;

    [Header("Page")]
    [SerializeField]
    private float page;

    [SerializeField]
    private int index;

    [SerializeField]
    private Vector2 targetPage;

    [Header("Data")]
    [SerializeField]
    private float PAGE_WIDTH = 1080;

    [SerializeField]
    private List<int> bannerIndexes = new List<int>();

    [SerializeField]
    private float defineTime = 0.75f, speed = 0.75f;


    public void Play(int index) {
        this.isSlide = true;
        ResetTimeByPagination();
        FindNextPage(index);
    }

    public void AddSlider(int index)
    {
        this.bannerIndexes.Add(index);
    }

    void Start() {
        this.slider = GetComponent<RectTransform>();
    }

    void Update()
    {
        if (this.isSlide)
        {
            if (this.time > 0)
            {
                this.time -= Time.deltaTime;

                // Each frame moves both offsets 75% of the remaining way to the target, so the
                // rect keeps its size and shifts left. The step depends on frame rate.
                this.slider.offsetMax = Vector2.Lerp(this.slider.offsetMax, this.targetPage, this.speed);
                this.slider.offsetMin = Vector2.Lerp(this.slider.offsetMin, this.targetPage, this.speed);
            }
            else
            {
                this.ResetTime();
                FindNextPage(index);
            }
        }
    }

    void ResetTimeByPagination() {
        this.time = this.defineTime;
    }

    void ResetTime() {
        this.time = this.defineTime;
    }

    void FindNextPage(int index = 0) {
        this.index = index;
        this.page = this.index * PAGE_WIDTH;
        // Stores the following page for the next call. With 3 banners, Play(1) targets -1080 and
        // leaves index 2, then the strip moves to -2160 with index 0. An empty bannerIndexes makes
        // the modulo divide by zero.
        this.index = (this.index + 1) % this.bannerIndexes.Count;
        this.targetPage = new Vector2(-this.page, 0);
    }
}
