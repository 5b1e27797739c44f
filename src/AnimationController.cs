/*
 * Drives one Animator parameter, named by param, as a trigger, bool or integer depending on the
 * overload. It also relays an outside notification to animationCallback when one is set.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour {
    public Animator animator;

    public System.Action animationCallback;
    public string param;

    public void PlayAnimation() {
        this.animator.SetTrigger(this.param);
    }

    public void PlayAnimation(bool data)
    {
        this.animator.SetBool(this.param, data);
    }

    public void PlayAnimation(int data) {
        this.animator.SetInteger(this.param, data);
    }

    public void OnPlayAnimationCallback() {
        if (this.animationCallback != null)
        {
            this.animationCallback();
        }
    }
}
