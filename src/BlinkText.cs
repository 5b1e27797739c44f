/*
 * Pulses the text's alpha between 0 and 1 while isPlay is set. Off freezes it at whatever alpha it
 * had.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlinkText : MonoBehaviour {

    public Text text;
    public bool isPlay;
    public float period = 2;

    private void Update()
    {
        if (!this.isPlay)
        {
            return;
        }
        // PingPong runs over Time.time * period, so period 2 gives a full fade cycle every second.
        this.text.color = new Color(this.text.color.r,
                                    this.text.color.g,
                                    this.text.color.b,
                                    Mathf.PingPong(Time.time * this.period, 1));
    }

    public void On()
    {
        this.isPlay = true;
    }

    public void Off()
    {
        this.isPlay = false;
    }
}
