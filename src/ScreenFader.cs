/*
 * Flashes a full-screen Image toward whiteColor for defineTime seconds after Play, then snaps it
 * back to alphaColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour {

    [Header("UI")]
    [SerializeField]
    private Image screenImage;

    [SerializeField]
    private float time;

    [SerializeField]
    private bool isFade;

    [Header("Color")]
    [SerializeField]
    private Color alphaColor = Color.white;

    [SerializeField]
    private Color whiteColor= Color.white;

    [Header("Operator")]
    [SerializeField]
    private float defineTime = 2, duration = 1;

    public void SetDefault()
    {
        this.screenImage.color = this.alphaColor;
        Stop();
    }
    
    void Update()
    {
        if (this.isFade)
        {
            if (this.time > 0)
            {
                this.time -= Time.deltaTime;

                // PingPong(0.05, duration) is 0.05 for duration 1, so each frame closes 5% of the
                // gap to whiteColor. The approach rate depends on frame rate.
                this.screenImage.color = Color.Lerp(this.screenImage.color, this.whiteColor, Mathf.PingPong(0.05f, this.duration));
            }
            else
            {
                Stop();
            }
        }
    }

    public void Play() {
        SetDefault();
        this.isFade = true;
    }

    public void Stop() {
        this.isFade = false;
        // Resetting time here lets the next Play run for the full defineTime (2 s).
        this.time = this.defineTime;
        this.screenImage.color = this.alphaColor;
    }
}
