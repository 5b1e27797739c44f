/// <summary>
/// Contract with a single call, Show, for an in-game event type.
/// </summary>
public interface IInGameEvent
{
    void Show();
}
