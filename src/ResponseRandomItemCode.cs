/*
 * The reply to a stamper item-code redeem; no screen reads it.
 */
[System.Serializable]
public class ResponseRandomItemCode
{
}
