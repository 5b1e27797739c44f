/// <summary>
/// Socket message kinds (number, bingo, end of round) and game types.
/// </summary>
public enum WebSocketAction
{
    None,
    Number,
    Bingo,
    EndRound
}

public enum TypeGame
{
    ExampleGame,
    Bingo,
    APIV2,
}
