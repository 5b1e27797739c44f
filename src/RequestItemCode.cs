/*
 * The stamper item-code redeem request: the game the item is for.
 */
[System.Serializable]
public class RequestItemCode
{
    public int gameId;
}
