/*
 * Shows one bingo board cell: the number text and a background sprite picked from the shared
 * sprite set by board color and a state index (0 normal, 1 bingo, 2 white, 3 correct), with white
 * text except black on 2. SetContent stores the Bingo and color, resets the sprite and clears
 * isAnswer. The highlight methods later set isAnswer, and isEnableWhiteSprite decides which pair
 * of sprites is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBingoItem : MonoBehaviour {
    [Header("Bingo")] public Bingo bingo;
    public bool isEnableWhiteSprite;
    public bool isAnswer;
    private string color;

    [Header("UI")] [SerializeField] private Image background;
    [SerializeField] private Text number;

    public void SetContent() {
        ResetSprite();
    }

    public void SetContentData(Bingo bingo) {
        ResetSprite();

        // Restores a saved pick: the stored selection flag for this round, number and random state
        // must equal 1 to re-highlight. The bingo argument is read here but not stored.
        int roundId = User.UserAndServerBoard.Round.id;
        int hasRandom = Credential.GetBingoHasRandom(roundId);
        if (Credential.GetItemSelectBingo(roundId, bingo.Number, hasRandom) == 1) {
            HighlightAnswer();
        }
    }

    public void SetContent(Bingo bingo, string color) {
        this.bingo = bingo;
        number.text = bingo.Number.ToString();
        this.color = color;
        ResetSprite();
    }

    private void ResetSprite() {
        if (isEnableWhiteSprite) {
            SetWhiteSprite();
        }
        else {
            SetNormalSprite();
        }

        isAnswer = false;
    }

    public void HighlightForceAnswer() {
        isAnswer = true;
        print("HighlightForceAnswer");
    }

    public void HighlightAnswer() {
        isAnswer = true;
        if (isEnableWhiteSprite) {
            SetCorrectSprite();
        }
        else {
            SetBingoSprite();
        }
    }

    public void SetNormalSprite() {
        ApplySprite(0, Color.white);
    }

    public void SetBingoSprite() {
        ApplySprite(1, Color.white);
    }

    public void SetWhiteSprite() {
        ApplySprite(2, Color.black);
    }

    public void SetCorrectSprite() {
        ApplySprite(3, Color.white);
    }

    private void ApplySprite(int index, Color textColor) {
        background.sprite = UIController.Instance.UIGamePlayPage.Sprites.GetSprite(color, index);
        number.color = textColor;
    }

    public int GetNumber() {
        return int.Parse(number.text);
    }

    public Image GetBackground() {
        return background;
    }
}
