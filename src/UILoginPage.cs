/*
 * Login form that shows the app version on start and turns the inputs into a login request.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UILoginPage : Page {
    public InputField usernameInput;
    public InputField passwordInput;
    public Text versionText;

    void Start() {
        versionText.text = Util.GetVersion();
    }

    public RequestLogin GetData() {
        RequestLogin data = new RequestLogin() {
            username = usernameInput.text,
            password = passwordInput.text,
            refreshToken = string.Empty
        };
        // Inputs are cleared after reading, so a second call returns empty credentials.
        Clear();
        return data;
    }

    private void Clear() {
        usernameInput.text = String.Empty;
        passwordInput.text = String.Empty;
    }
}
