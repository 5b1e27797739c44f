/*
 * Shows a message with either the single-button or the two-button section, stores the confirm and
 * cancel actions and opens the page. Confirm runs the stored action once and clears it. Cancel
 * hides the sections, closes and runs the stored cancel action. Both close before their action
 * runs, so an alert that the action opens stays open.
 */
using UnityEngine.UI;
using UnityEngine;

public class Popup : Page {

    [Header("UI")]
    [SerializeField]
    private Text title;

    [SerializeField]
    private GameObject multiple;

    [SerializeField]
    private GameObject single;

    private System.Action cancelCallback;

    private System.Action callback;
    /// <summary>
    /// Alert the specified status, content and callback.
    /// </summary>
    /// <param name="status">Status.</param>
    /// <param name="content">Content.</param>
    /// <param name="callback">Status ok callback.</param>
    public void Alert(PopupStatus status, string content, System.Action callback = null) {
        // The message is shown in the title Text.
        this.title.text = content;
        switch (status) {
            case PopupStatus.Single:
                ToggleSection(true, false);
                break;
            case PopupStatus.Multiple:
                ToggleSection(false, true);
                break;
        }
        // Replaces any action left from an earlier alert, including with null.
        AddListener(callback);
        AddListenerCancel();
        this.Open();
    }

    public void AlertOKCancelAction(string content, System.Action callback = null, System.Action cancelCallback = null) {
        this.title.text = content;
        // Always uses the two-button section.
        ToggleSection(false, true);
        AddListener(callback);
        AddListenerCancel(cancelCallback);
        this.Open();
    }

    public void AddListener(System.Action callback = null)
    {
        this.callback = callback;
    }

    public void AddListenerCancel(System.Action callback = null)
    {
        this.cancelCallback = callback;
    }

    public void OnClickCancelButton()
    {
        ToggleSection(false, false);
        this.Close();
        if (this.cancelCallback != null) {
            this.cancelCallback();
        }
    }

    public void OnClickConfirmButton()
    {
        System.Action callback = this.callback;
        ToggleSection(false, false);
        this.Close();
        // Cleared before use, so a later confirm without a new alert does nothing.
        this.callback = null;
        if (callback == null) {
        }
        else {
            callback();
        }
    }

    void ToggleSection(bool isSingleActive, bool isMultipleActive) {
        this.single.SetActive(isSingleActive);
        this.multiple.SetActive(isMultipleActive);
    }
}
