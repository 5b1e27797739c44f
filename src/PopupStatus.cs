/// <summary>
/// Two popup modes: single or multiple.
/// </summary>
public enum PopupStatus
{
    Single, Multiple
}
