/*
 * Drives the bingo play screen. SetBoard places the round's numbers on the 25 cells, and SetUI
 * picks the board sprite by round color, locks the board buttons once the round has started and
 * loads the game cover. Drawn numbers are matched against each cell's displayed number to
 * highlight hits. Per-round flags saved through Credential decide whether the reboard and
 * select-board buttons stay usable. ShinyEffect applies the shared material to the diamond-pattern
 * cells and animates its shine values with Sunshine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGamePlayPage : Page {
    [SerializeField] private Sprite[] gameSprite;
    [SerializeField] private Sprite[] boardSprites;
    [SerializeField] private Image gameCover;
    [SerializeField] private Image board;
    [SerializeField] private RawImage coverImage;
    [SerializeField] private Text dateText;

    [Header("Dialog")] [SerializeField] private GameObject bingoDialog;
    [SerializeField] private GameObject boardGlow;
    [SerializeField] private Button buttonReboard;
    [SerializeField] private Button buttonSelectBoard;
    [Header("Sprite")]
    public ResourceSprites Sprites;

    [Header("Bingo Data")] [SerializeField]
    private List<UIBingoItem> bingoItems = new List<UIBingoItem>();

    public Material mat;


    /// <summary>
    /// Each drawn number is compared with every cell, so a number shown on several cells highlights
    /// all of them; unmatched numbers are ignored.
    /// </summary>
    public void SetDrawNumber(List<int> numbers) {
        for (int i = 0; i < numbers.Count; i++) {
            int number = numbers[i];
            for (int j = 0; j < bingoItems.Count; j++) {
                UIBingoItem item = bingoItems[j];
                if (number == item.GetNumber()) {
                    HighlightAnswer(item);
                }
            }
        }
    }

    public void SetDrawNumber(int number) {
        for (int j = 0; j < bingoItems.Count; j++) {
            UIBingoItem item = bingoItems[j];
            if (number == item.GetNumber()) {
                HighlightAnswer(item);
            }
        }
    }

    public void ActiveReboardButton(bool isActive) {
        buttonReboard.gameObject.SetActive(isActive);
        buttonSelectBoard.gameObject.SetActive(isActive);
    }

    public void ClearContent() {
        // Re-applies each cell's saved selection for the current round, then strips the shine
        // material and hides the bingo dialog.
        foreach (var item in bingoItems) {
            item.SetContentData(item.bingo);
        }

        ShinyEffect(true);
        DialogToggle(false);
    }

    public void SetContent(ResponseBoard res) {
        DialogToggle(false);
        SetBoard(res.data.data);
        SetUI();
    }

    public void SetThenRandom() {
        // A stored value of 0 or 1 enables or disables the button; any other value leaves its
        // interactable state unchanged.
        int hasRandom = Credential.GetBingoHasRandom(User.UserAndServerBoard.Round.id);
        if (hasRandom == 0) //未random過
        {
            buttonReboard.interactable = true;
        }
        else if (hasRandom == 1) //已random過
        {
            buttonReboard.interactable = false;
        }

        int hasSelectBoard = Credential.GetBingoHasSelectBoard(User.UserAndServerBoard.Round.id);
        if (hasSelectBoard == 0)
        {
            buttonSelectBoard.interactable = true;
        }
        else if (hasSelectBoard == 1)
        {
            buttonSelectBoard.interactable = false;
        }
    }

    public void checkTimeEndButton() {
        TimeSpan ts = Util.GetTime(System.DateTime.Now) - User.UserAndServerBoard.Round.startDateFormated;
        // A non-negative difference means the round's start time has been reached, after which
        // neither board button can be used.
        if (ts.TotalSeconds >= 0) {
            buttonSelectBoard.interactable = false;
            buttonReboard.interactable = false;
        }
    }

    public void ThisBoardSelected() {
        // Both flags are saved as 1, so the next SetThenRandom disables reboard and select-board
        // for this round.
        Credential.SaveBingoHasSelectBoard(User.UserAndServerBoard.Round.id, 1);
        Credential.SaveBingoHasRandom(User.UserAndServerBoard.Round.id, 1);
    }

    public void SetUI() {
        JulietLogger.Info("TAG", Util.GetColorIndex(User.UserAndServerBoard.Round.color).ToString());

        board.sprite = boardSprites[Util.GetColorIndex(User.UserAndServerBoard.Round.color)];

        checkTimeEndButton();

        coverImage.gameObject.SetActive(false);
        coverImage.texture = null;
        string url = User.UserAndServerBoard.UrlImageGame;

        // With no usable cached game image URL, the banner URL is first fetched from the game's
        // details; the error callback is null.
        if (url == string.Empty || url == null || url == "-") {
            Loom.RunAsync(() => {
                Loom.QueueOnMainThread(() => {
                    GameController.Instance.GetGameDetails(User.UserAndServerBoard.GameId, (reponse) => {
                        ResponseGameDetails responseGameDetails = JsonUtility.FromJson<ResponseGameDetails>(reponse);
                        var gameDetailsUrl = responseGameDetails.data.banner_url;
                        StartCoroutine(LoadImage(gameDetailsUrl));
                    }, null);
                });
            });
        }
        else {
            StartCoroutine(LoadImage(url));
        }
    }

    IEnumerator LoadImage(string url) {
        var www = new WWW(url);
        yield return www;
        coverImage.gameObject.SetActive(true);
        coverImage.texture = www.texture;
        www.Dispose();
    }

    /// <summary>
    /// Seeds fill the grid column by column: row advances by 5 and wraps to the next column at 25,
    /// so entry i lands at index (i % 5) * 5 + i / 5. For example, entry 5 goes to index 1 and
    /// entry 6 to index 6.
    /// </summary>
    public void SetBoard(List<int> seedsAssgined) {
        int row = 0;
        int column = 0;
        for (int i = 0; i < seedsAssgined.Count; i++) {
            int item = seedsAssgined[i];
            Bingo bingo = new Bingo(item);
            bingoItems[row + column].SetContent(bingo,User.UserAndServerBoard.Round.color);
            row += 5;
            if (row == 25) {
                column++;
                row = 0;
            }
            
        }

        SetUI();
    }

    public void HighlightForceAnswer(UIBingoItem item) {
        item.HighlightForceAnswer();
        print("HILIGHT");
    }

    public void HighlightAnswer(UIBingoItem item) {
        item.HighlightAnswer();
    }

    public void DialogToggle(bool isActive) {
        bingoDialog.SetActive(isActive);
    }

    public void ShinyEffect(bool isClear = false) {
        if (!isClear) {
            // Only cells listed by index in the diamond pattern get the shine material; the clear
            // branch sets it back to null.
            for (int i = 0; i < User.UserAndServerBoard.DiamondPattern.Count; i++) {
                bingoItems[User.UserAndServerBoard.DiamondPattern[i]].GetBackground().material = mat;
            }
        }
        else {
            for (int i = 0; i < User.UserAndServerBoard.DiamondPattern.Count; i++) {
                bingoItems[User.UserAndServerBoard.DiamondPattern[i]].GetBackground().material = null;
            }
        }

        StartCoroutine(Sunshine(isClear));
    }

    IEnumerator Sunshine(bool isClear = false) {
        // Each phase lasts 0.6 s. The first eases in with 1 - cos, moving _ShineLocation and
        // _ShineWidth from 0 to 0.5; at 0.3 s t is 0.5, eased to about 0.293, giving about 0.146.
        float time = 0.6f;
        float elapsedTime = 0;
        float t = 0;
        while (elapsedTime < time) {
            t = elapsedTime / time;
            t = 1 - Mathf.Cos(t * Mathf.PI * 0.5f);

            mat.SetFloat("_ShineLocation", Mathf.Lerp(0, 0.5f, t));
            mat.SetFloat("_ShineWidth", Mathf.Lerp(0, 0.5f, t));
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        elapsedTime = 0;
        // The second phase eases out, moving the location from 0.5 to 1 while the width shrinks
        // back to 0.
        while (elapsedTime < time) {
            t = elapsedTime / time;

            // Use Mathf.Sin to translate the linear value to a sinusoidal one.
            t = Mathf.Sin(t * Mathf.PI * 0.5f);

            mat.SetFloat("_ShineLocation", Mathf.Lerp(0.5f, 1f, t));
            mat.SetFloat("_ShineWidth", Mathf.Lerp(0.5f, 0, t));
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Without isClear the coroutine restarts itself, so the shine loops for as long as the
        // component keeps running coroutines.
        if (!isClear) {
            StartCoroutine(Sunshine());
        }
    }

    public List<UIBingoItem> GetBingoItems() {
        return bingoItems;
    }

    public void EndRound(int roundId) {
    }
}
