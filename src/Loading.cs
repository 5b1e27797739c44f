/*
 * A Page that cycles loadingSprites on its Image every defineTime seconds while playing. Play and
 * Stop also open and close the page.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading : Page {
    [Header("Sprites")]
    public Sprite[] loadingSprites;
    public Image loadingSrpite;

    [Header("Status")]
    [SerializeField]
    private int loadingSpriteIndex;

    [SerializeField]
    private float time;

    [SerializeField]
    private bool isPlay;

    [SerializeField]
    private float defineTime = 0.5f;

    private void FixedUpdate()
    {
        if (!this.isPlay)
        {
            return;
        }

        // time starts at 0, so the first sprite shows on the first tick. Inside FixedUpdate,
        // deltaTime is the fixed step.
        if (this.time > 0)
        {
            this.time -= Time.deltaTime;
        }
        else
        {
            this.NextLoading();
        }
    }

    void NextLoading() {
        this.time = this.defineTime;

        this.loadingSrpite.sprite = this.loadingSprites[this.loadingSpriteIndex];
        // Wraps the index: with 4 sprites, index 0 comes after index 3. The array must not be
        // empty.
        this.loadingSpriteIndex = (this.loadingSpriteIndex + 1) % this.loadingSprites.Length;
    }

    public void Play() {
        this.isPlay = true;
        Open();
    }

    public void Stop() {
        this.isPlay = false;
        Close();
    }
}
