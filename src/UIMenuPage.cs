/*
 * A menu page that writes the app version into its text once at startup and sets the user's name
 * on request. It opens or closes when a swipe fires, and closes when a page switch reports
 * Disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMenuPage: Page
{
    [Header("Refference")]
    [SerializeField]
    public Swipe swipe;


    [Header("UI")]
    [SerializeField]
    private GameObject logoObj;

    [SerializeField]
    public Text versionText; // Display App Version

    [Header("Profile")]
    [SerializeField]
    public Text userName; // Display User's Name


    // Use this for initialization
    void Start()
    {
        versionText.text = Util.GetVersion();
    }

    public void OnPageSwitchCallback(Content content)
    {
        switch (content)
        {
            case Content.EnableLogo:
                break;
            case Content.EnableBack:
                break;
            // Only Disable changes anything: the menu closes. The other two cases do nothing.
            case Content.Disable:
                Close();
                break;
        }
    }

    #region Swipe
    public void Swipe()
    {
        // The open or close choice reads swipe.isMenuOpening before swipe.Play() runs, so it
        // reflects the state before this gesture.
        if (!swipe.isMenuOpening)
        {
            this.Open();
        }
        else
        {
            this.Close();
        }
        
        swipe.Play();
	}
    #endregion

    #region Profile

    public void SetUserProfile(string name)
    {
        userName.text = name;
    }

    #endregion
    #region Toggle
    public void ToggleEvent(bool isBingoActive, bool isStamperActive)
    {
    }
    #endregion
}
