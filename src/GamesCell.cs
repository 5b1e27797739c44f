/*
 * Displays one selectable game entry. SetContent fills the title, stores the id, name and image
 * URL, starts a logo download and wires the button. A click shows a multiple-choice popup whose
 * confirm callback is CallBack. CallBack sends the stored id to either the random-item effect or
 * game selection, depending on the forGachapon flag set in SetContent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GamesCell : MonoBehaviour {
    [Header("UI")] [SerializeField] private Text titleGame;
    [SerializeField] private RawImage logoGame;
    [SerializeField] private Button button;
    [SerializeField] private RawImage bgImage;
    [Header("Refference")] public string gameName;
    public string urlImage;
    public int gameId;
    bool forGachapon;

    public void SetContent(string title, string urlImage, int id, bool forGachapon) {
        this.forGachapon = forGachapon;
        gameName = title;
        this.urlImage = urlImage;
        gameId = id;
        titleGame.text = title;
        // Empty, null and "-" all mean no logo, so the download is skipped and the prefab's
        // texture stays.
        if (this.urlImage != string.Empty && this.urlImage != null && this.urlImage != "-") {
            try {
                StartCoroutine(LoadImage(this.urlImage));
            }
            catch (Exception e) {
                JulietLogger.Info("TAG", e.ToString());
            }
        }


        button.onClick.AddListener(() => {
            JulietLogger.Info("TAG", gameId + "  " + gameName + "  " + urlImage);
            UIController.Instance.popup.Alert(PopupStatus.Multiple,
                String.Format("คุณต้องการเลือกเกม {0} หรือไม่?", gameName), CallBack);
        });
    }

    public void CallBack() {
        if (forGachapon) {
            UIController.Instance.OnClickOpenRandomItemEffect(gameId);
        }
        else {
            UIController.Instance.OnClickSelectGame(gameId, urlImage, gameName);
        }
    }

    IEnumerator LoadImage(string url) {
        var www = new WWW(url);
        yield return www;

        // The texture is only replaced on a successful download; on error the existing logo is
        // left as is.
        if (string.IsNullOrEmpty(www.error)) {
            logoGame.texture = www.texture;
        }
        www.Dispose();
    }

    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }
}
