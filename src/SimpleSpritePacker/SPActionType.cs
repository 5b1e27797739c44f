/*
 * Serializable packer editor actions: add a sprite or remove one.
 */
namespace SimpleSpritePacker
{
    [System.Serializable]
    public enum SPActionType
    {
        Sprite_Add,
        Sprite_Remove
    }
}
