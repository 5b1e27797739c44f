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

/// <summary>
/// Game IDs with explicit values 1 to 13, plus a shorter Game list that starts at None (0).
/// </summary>
public enum GameId
{
    Infestation = 1,
    Dragonica = 2,
    ExtremeFire = 3,
    RagnarokRevo = 4,
    RagnarokAsgard = 5,
    RagnarokPhilippines = 6,
    EmpireOfAngels = 7,
    WeaponsOfTheGods = 8,
    Cabal = 9,
    BattleCarnival = 10,
    RagnarokSEA = 11,
    ImmortalWarrior = 12,
    RagnarokJellopy = 13
}

public enum Game
{
    None,
    Infest,
    Ragnarok,
    RagnarokAS,
    Cabal
}
