/*
 * Holds optional actions, one with and one without an object argument, and invokes each only when
 * it is assigned.
 */
using UnityEngine;

public class Callback : MonoBehaviour {

    public System.Action callback;

    public System.Action<object> callbackStr;

    public void CallbackData() {
        if (this.callback != null) {
            this.callback();
        }
    }

    public void CallbackData(object data) {
        if (this.callbackStr != null) {
            this.callbackStr(data);
        }    
    }
}
