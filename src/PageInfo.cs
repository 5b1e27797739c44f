/*
 * Component that only holds a PageContent value for its page.
 */
using UnityEngine;

public class PageInfo : MonoBehaviour
{
    public PageContent PageContent;
}
