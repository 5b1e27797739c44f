/* PageManager manage all page of the game.
 * 
 *  HOW IT WORKS
 *  SwitchPage(page)
 *      find current page
 *      find target page
 *      current -> Close()
 *      target -> Open()
 * 
 *  HOW TO SET UP
 *      create a prefab and attach script
 *      assign GameObject to pages
 *      size of pages means number of page in manager
 *      the first slot of pages prefer home screen
 *      navigation start at index 0.
 * */

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PageController : MonoBehaviour
{
    /// <summary>
    /// Pages to be shiftted
    /// </summary>
    [SerializeField] private List<Page> pages = new List<Page>();

    /// <summary>
    /// current page in an instant
    /// </summary>
    [Header("Status")]
    [SerializeField] private bool isChildPage = false;
    [SerializeField] private Page currentPage;

    [Header("Loading")]
    [SerializeField] private Loading loading;

    public bool IsChildPage { get => isChildPage; set => isChildPage = value; }

    [Header("Popup")]
    public Popup popup;

    public Page CurrentPage { get => currentPage; set => currentPage = value; }
    public List<Page> Pages { get => pages; }

    /// <summary>
    ///  Switch current page & target page with fade effect.
    /// </summary>
    /// <param name="page">target page to be shown</param>
    public void SwitchPage(Page page)
    {
        if (page == CurrentPage)
            return;

        CurrentPage.Close();
        page.Open();
        CurrentPage = page;
    }

    /// <summary>
    /// Open and push to pages
    /// </summary>
    public void OpenPage(Page page)
    {
        CurrentPage.Close();
        CurrentPage = page;
        CurrentPage.ContentCallback = Content.EnableLogo;
        CurrentPage.Callback = null;
        CurrentPage.Open();
        Pages.Clear();
        Pages.Add(CurrentPage);
    }

    public void SwitchPage(Page page = null, Action<Content> callback = null, Content content = Content.EnableLogo, bool isOpen = false)
    {
        //forward to child page
        if (isOpen)
        {
            switch (content)
            {
                //clear page stack
                case Content.Disable:
                    if (CurrentPage != page)
                    {
                        CurrentPage.Close();
                    }
                    Pages.Clear();
                    break;

                case Content.EnableBack:
                case default(Content):
                    CurrentPage.Close();
                    break;
            }

            loading.Play();
            CurrentPage = page;
            CurrentPage.ContentCallback = content;
            CurrentPage.Callback = callback;
            CurrentPage.LoadingCallback = DisableLoading;
            CurrentPage.Open();
            Pages.Add(CurrentPage);
        }
        //back to before page
        else
        {
            if (Pages.Count > 2)
            {
                loading.Open();
                CurrentPage.Close();
                Page closePage = Pages[Pages.Count - 2];
                Pages.Remove(CurrentPage);

                if (Pages.Count == 2)  //child page 2 to parent
                {
                    closePage.ContentCallback = content;
                    closePage.Callback = callback;
                    closePage.LoadingCallback = DisableLoading;
                    closePage.Open();
                    CurrentPage = closePage;
                }
                else if (Pages.Count > 2) //child page can't back to page 1
                {
                    closePage.ContentCallback = Content.EnableBack;
                    closePage.Callback = callback;
                    closePage.LoadingCallback = DisableLoading;
                    closePage.Open();
                    CurrentPage = closePage;
                }
                else //page can't back to page 0
                {
                    page.Open();
                    CurrentPage = page;
                }
            }
            else
            {
                CurrentPage.Close();
                CurrentPage = page;
                CurrentPage.ContentCallback = content;
                CurrentPage.Callback = callback;
                CurrentPage.LoadingCallback = DisableLoading;
                CurrentPage.Open();
                Pages.Clear();
            }
        }
    }

    public void EnableLoading()
    {
        loading.Play();
    }

    public void DisableLoading()
    {
        loading.Stop();
    }
}
