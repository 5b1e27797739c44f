/*
 * Shows the history of redeemed item codes, newest first. InitItemCodeHistory joins each code with
 * its item by item id into plain ItemCodeHistoryCell data objects and sorts them with CompareTo.
 * It then instantiates one prefab cell per entry and lets CreateCell copy the data in and fill the
 * texts. The content height is summed while cells are created so the scroll area fits the list.
 * OpenThisItemRedeem rebuilds a redeem record from a cell's stored code, name and image to reopen
 * the reward view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class ItemCodeHistoryCell : MonoBehaviour, IComparable<ItemCodeHistoryCell>
{
    [SerializeField]
    private Text gameNameText;
    [SerializeField]
    private Text itemNameText;
    [SerializeField]
    private Text dateText;
    [SerializeField]
    private Text redeemCodeText;

    [HideInInspector]
    public string _strDate;

    [HideInInspector]
    public DateTime _dateTime;

    [HideInInspector]
    public int _gameId;

    [HideInInspector]
    public string _itemName;

    [HideInInspector]
    public string _redeemCode;

    [HideInInspector]
    public string _url;

    [HideInInspector]
    public UIItemCodeHistoryPage _page;

    private void SetValue(ItemCodeHistoryCell cell)
    {
        _page = cell._page;
        _gameId = cell._gameId;
        _itemName = cell._itemName;
        _redeemCode = cell._redeemCode;
        _strDate = cell._strDate;
        _dateTime = cell._dateTime;
        _url = cell._url;
    }

    /// <summary>
    /// Copies every field from the data cell into this instance before filling the texts, so later
    /// calls such as OpenThisItemRedeem use the copied values; returns this object for the caller
    /// to track.
    /// </summary>
    public GameObject CreateCell(ItemCodeHistoryCell cell)
    {
        SetValue(cell);
        gameNameText.text = GetGameNameByGameId(cell._gameId);
        itemNameText.text = cell._itemName;
        dateText.text = TextTimeFormat(cell._strDate);
        redeemCodeText.text = cell._redeemCode;
        return this.gameObject;
    }

    private string GetGameNameByGameId(int gameId)
    {
        // Linear search by id; the first match wins, and a fixed message is shown when none
        // matches.
        foreach (var item in Credential.GAMELIST)
        {
            if (item.id == gameId)
            {
                return item.name;
            }
        }
        return "Game id is not match with game data.";
    }

    /// <summary>
    /// Expects a space-separated date and time, reorders the date to day/month/year and drops the
    /// seconds; input without a space throws on strList[1].
    /// </summary>
    private string TextTimeFormat(string date)
    {
        string[] strList = date.Split(' ');// [2021-08-29, 22:18:30]
        string[] strDate = strList[0].Split('-');// [2021, 08, 29]
        string[] strT = strList[1].Split(':');// [22, 18, 30]
        return String.Format("วันที่ {0}/{1}/{2} เวลา {3}:{4} น.", strDate[2], strDate[1], strDate[0], strT[0], strT[1]);
    }

    public void OpenThisItemRedeem()
    {
        DataItemCodeRedeem dataItemCodeRedeem = new DataItemCodeRedeem()
        {
            code = _redeemCode,
            item = new ItemRedeem()
            {
                name = _itemName,
                image_url = _url
            }
        };
        UIController.Instance.OpenRewardFromHistoryCell(dataItemCodeRedeem);
    }

    /// <summary>
    /// Later dates compare as smaller, so List.Sort orders cells from newest to oldest; equal dates
    /// keep no guaranteed order.
    /// </summary>
    public int CompareTo(ItemCodeHistoryCell other)
    {
        if (_dateTime > other._dateTime)
        {
            return -1;
        }
        else if (_dateTime < other._dateTime)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
}

public class UIItemCodeHistoryPage : Page {
    [Header("Prefab"), SerializeField]
    private GameObject itemHistoryCell;
    [SerializeField]
    private RectTransform content;

    [SerializeField]
    private GameObject noDataText;

    private List<GameObject> contentChild = new List<GameObject>();

    private List<ItemCodeHistoryCell> cells = new List<ItemCodeHistoryCell>();

    public void InitItemCodeHistory(ResponseItemCodeHistory responseItemCodeHistory)
    {
        VerticalLayoutGroup verticalLayoutGroup = content.GetComponent<VerticalLayoutGroup>();
        float space = verticalLayoutGroup.spacing;
        // Height starts at the top padding and grows by spacing plus each cell's height; for
        // example, 10 padding, 5 spacing and two cells 100 high give 220.
        float vhMov = verticalLayoutGroup.padding.top;
        content.localPosition = new Vector2(0, 0);

        // Old cell objects are destroyed and both lists emptied, so repeated calls rebuild the
        // list from scratch.
        contentChild.ForEach(obj => Destroy(obj));
        contentChild.Clear();
        cells.Clear();

        List<ItemCodes> itemCodes = responseItemCodeHistory.data.itemcodes;
        List<Items> items = responseItemCodeHistory.data.items;
        if (itemCodes.Count > 0)
        {
            noDataText.SetActive(false);
        }
        else
        {
            noDataText.SetActive(true);
            return;
        }

        itemCodes.ForEach(itemCode =>
        {
            // Only the first item with a matching id is used; codes without a match produce no
            // cell.
            foreach (var item in items)
            {
                if (item.id == itemCode.item_id)
                {
                    ItemCodeHistoryCell cell = new ItemCodeHistoryCell()
                    {
                        _page = this,
                        _gameId = item.game_id,
                        _itemName = item.name,
                        _redeemCode = itemCode.code,
                        _strDate = itemCode.redeem_at,
                        _dateTime = DateTime.Parse(itemCode.redeem_at),
                        _url = item.image_url
                    };
                    cells.Add(cell);
                    break;
                }
            }
        });

        cells.Sort();

        cells.ForEach(cell =>
        {
            GameObject obj = Instantiate(itemHistoryCell, content).GetComponent<ItemCodeHistoryCell>().CreateCell(cell);
            contentChild.Add(obj);
            vhMov += (space + obj.GetComponent<RectTransform>().rect.height);
        });

        content.sizeDelta = new Vector2(0, vhMov);
    }
}
