/// <summary>
/// Four action kinds, one per value type: trigger, bool, int and string.
/// </summary>
public enum AnimationAction
{
    Trigger,
    Bool,
    Int,
    String
}
