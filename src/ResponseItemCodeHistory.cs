/*
 * The player's item codes and the items they belong to, under the JSON key data.
 */
using System.Collections.Generic;

[System.Serializable]
public class ResponseItemCodeHistory
{
    public ItemCodeHistoryData data = new ItemCodeHistoryData();
}

[System.Serializable]
public class ItemCodeHistoryData
{
    public List<ItemCodes> itemcodes = new List<ItemCodes>();
    public List<Items> items = new List<Items>();
}

[System.Serializable]
public class ItemCodes
{
    public int item_id;
    public string code;
    public string redeem_at;
}

[System.Serializable]
public class Items
{
    public int id;
    public int game_id;
    public string name;
    public string image_url;
}
