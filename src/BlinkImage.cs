/*
 * Pulses the image's alpha between 0 and 1 while isPlay is set, keeping its colour channels.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlinkImage : MonoBehaviour {

    public Image image;
    public bool isPlay;

    public bool isRandomPeriod;
    public float period = 2;

    private void Start()
    {
        if (this.isRandomPeriod) {
            // A random rate stops several images from blinking in step. With period 2, alpha rises
            // from 0 to 1 in 0.5 s.
            this.period = Random.Range(1.5f, 2f);
        }
    }

    private void Update()
    {
        if (!this.isPlay) {
            return;
        }
        this.image.color = new Color(this.image.color.r,
                                    this.image.color.g,
                                    this.image.color.b,
                                    Mathf.PingPong(Time.time * this.period, 1));
    }

    public void On() {
        this.isPlay = true;
    }

    public void Off() {
        this.isPlay = false;
    }
}
