/*
 * Builds the list of games a player can take a reward from, for either the bingo flow or the
 * gachapon/Stamper flow. LoadGameList sets the mode, swaps the back-button handler, shows loading
 * and requests all games. The success callback rebuilds the list with one GamesCell per game,
 * carrying the mode flag into each cell. On failure, a retry/cancel popup either reloads with the
 * stored forGacha mode or runs the current back action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGamePage : Page {
    public UIGameSelector UIGameSelector;
    public GameObject buttonConfirm;
    [Header("UI")]
    [SerializeField]
    public Screen number;
    [SerializeField] private GameObject eventGamePrefab;
    [SerializeField] private GameObject contentObj;
    [SerializeField] private Text warningText;
    [SerializeField] private Text headerText;
    [SerializeField] private Button nevBtn;
    public List<UIGameSelector> gameSelectors = new List<UIGameSelector>();
    [SerializeField] private List<GamesCell> items = new List<GamesCell>();
    [HideInInspector]public bool forGacha;

    private UnityEngine.Events.UnityAction action;
    
    public void LoadGameList(bool forGachapon = false) {
        forGacha = forGachapon;
        // The old handler is removed before action is replaced, so repeated loads leave only one
        // back listener on the button.
        nevBtn.onClick.RemoveListener(action);
        if (forGachapon) {
            action = () => BackToStamp();
        }
        else {
            action = () => BackToRound();
        }

        warningText.gameObject.SetActive(!forGachapon);
        nevBtn.onClick.AddListener(action);

        headerText.text = forGachapon ? "เลือกเกมที่ต้องการรับรางวัล Stamper" : "เลือกเกมที่ต้องการรับรางวัลบิงโก";
        UIController.Instance.EnableLoading();
        Loom.RunAsync(() => {
            Loom.QueueOnMainThread(() => {
                GameController.Instance.GetAllGames((result) => {
                    // Existing cells are cleared inside the callback, so the old list stays
                    // visible until the new data arrives.
                    Clear();
                    ResponseGameList response = JsonUtility.FromJson<ResponseGameList>(result);
                    JulietLogger.Info("TAG", result);
                    UIController.Instance.DisableLoading();
                    foreach (var item in response.data.games) {
                        CreateAdapters(item, forGachapon);
                        JulietLogger.Info("TAG", "1");
                    }
                }, (error) => {
                    UIController.Instance.DisableLoading();
                    UIController.Instance.popup.AlertOKCancelAction("เกิดปัญหาในการเชื่อมต่อ", onAction, onCancel);
                });
            });
        });
    }

    private void BackToRound() {
        UIController.Instance.BackToUIRound();
        // The listener removes itself after navigating; LoadGameList adds it again on the next
        // visit.
        nevBtn.onClick.RemoveListener(action);
    }

    private void BackToStamp() {
        UIController.Instance.BackToUIStamp();
        nevBtn.onClick.RemoveListener(action);
    }

    public void CreateAdapters(GamesObjData data, bool forGachapon) {
        GameObject obj = Util.AddChild(contentObj, eventGamePrefab);

        var gameCell = obj.GetComponent<GamesCell>();

        gameCell.SetContent(data.name, data.banner_url, data.id,forGachapon);

        items.Add(gameCell);
    }

    public void Clear() {
        // Destroy takes effect at the end of the frame, while items is emptied at once.
        foreach (Transform child in contentObj.transform) {
            Destroy(child.gameObject);
        }

        items.Clear();
    }

    public void onAction() {
        Loom.RunAsync(() => {
            Loom.QueueOnMainThread(() => {
                LoadGameList(forGacha);
            });
        });
    }

    public void onCancel() {
        Loom.RunAsync(() => {
            // Cancel runs whichever back action the last LoadGameList installed.
            Loom.QueueOnMainThread(() => { action(); });
        });
    }
}
