/// <summary>
/// Contract for a module that is started with the numeric ID of an event.
/// </summary>
public interface IModule
{
    void Start(int eventID);
}
