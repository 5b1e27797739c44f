/*
 * Cycles sprites on imageChanger every defineTime seconds while isPlay is set, wrapping after the
 * last sprite. Unlike Loading, it opens no page.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteAnimation : MonoBehaviour {

    [Header("Sprites")]
    public Sprite[] sprites;
    public Image imageChanger;

    [Header("Status")]
    [SerializeField]
    private int spriteImdex;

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

        if (this.time > 0)
        {
            this.time -= Time.deltaTime;
        }
        else
        {
            this.NextLoading();
        }
    }

    void NextLoading()
    {
        this.time = this.defineTime;

        this.imageChanger.sprite = this.sprites[this.spriteImdex];
        // Stop keeps the index, so Play resumes at the next sprite. An empty sprites array divides
        // by zero here.
        this.spriteImdex = (this.spriteImdex + 1) % this.sprites.Length;
    }

    public void Play()
    {
        this.isPlay = true;
    }

    public void Stop()
    {
        this.isPlay = false;
    }
}
