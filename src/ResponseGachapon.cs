/*
 * The reward box's draw: the item code and the item it gives, under data.itemcode.
 */
[System.Serializable]
public class ResponseGachapon
{
    public ItemCodeRedeem data = new ItemCodeRedeem();
}

[System.Serializable]
public class ItemCodeRedeem
{
    public DataItemCodeRedeem itemcode = new DataItemCodeRedeem();
}

[System.Serializable]
public class DataItemCodeRedeem
{
    public string code;
    public ItemRedeem item = new ItemRedeem();
}

[System.Serializable]
public class ItemRedeem
{
    public string name;
    public string image_url;
}
