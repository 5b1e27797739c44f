/*
 * Switches between serialized pages by enum: the ordinal indexes the pages list, so Page1 to Page3
 * map to slots 0 to 2. Choosing the current page does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractPage : MonoBehaviour
{
    public enum PageEnum
    {
        Page1,
        Page2,
        Page3
    };

    [Header("Page")]
    [SerializeField] private List<Page> pages;

    [Header("Current Page")]
    [SerializeField] private Page currentPage;

    public virtual void SwitchPage(PageEnum pageEnum)
    {
        Page page = pages[(int)pageEnum];
        if (page == currentPage)
        {
            return;
        }

        currentPage.Close();
        page.Open();
        currentPage = page;
    }
}
