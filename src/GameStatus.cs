/*
 * The state of the current game: how the round's socket ended, if it has.
 */
public class GameStatus
{
    public SocketStatus socketStatus = SocketStatus.None;
}
