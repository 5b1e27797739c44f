/*
 * Slides a content RectTransform horizontally to a fixed offset chosen by TabEmum, whose ordinal
 * indexes fixPosition (Tab2 gives -1085). SwitchTab sets the target and starts animating. Update
 * eases both offsets toward it until the time counter goes below zero. Finish then snaps to the
 * target and resets the counter to defaultTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tab : MonoBehaviour
{
    public enum TabEmum
    {
        Tab1,
        Tab2,
        Tab3
    };

    [SerializeField] bool isChangeTab = false;
    [SerializeField] bool isAnimating = false;

    [SerializeField] RectTransform content;

    [SerializeField] Vector2 target;

    [SerializeField] float time = 0;
    [SerializeField] float duration = 0;
    [SerializeField] float speed = 0;

    [SerializeField] float defaultTime = 0;

    [SerializeField] protected float[] fixPosition = { 0, -1085, -2170 };

    void Start()
    {
        content = GetComponent<RectTransform>();
        Finish();
    }

    void Update()
    {
        if (isChangeTab)
        {
            if (time < 0)
            {
                Finish();
            }

            time -= Time.deltaTime;
            // With fixed speed and duration, PingPong yields a constant fraction, so each frame
            // closes the same share of the remaining gap.
            content.offsetMax = Vector2.Lerp(content.offsetMax, target, Mathf.PingPong(speed, duration));
            content.offsetMin = Vector2.Lerp(content.offsetMin, target, Mathf.PingPong(speed, duration));
        }
    }


    public virtual void SwitchTab(TabEmum tabEnum)
    {
        if (isAnimating)
        {
            return;
        }

        isChangeTab = true;
        isAnimating = true;

        target = new Vector2(fixPosition[(int)tabEnum], 0);
    }

    void Finish()
    {
        isAnimating = false;

        isChangeTab = false;
        time = defaultTime;

        content.offsetMax = target;
        content.offsetMin = target;
    }
}
