using UnityEngine;

/// <summary>
/// Game creator builds the route used as the base API for the given game type
/// </summary>
public static class GameCreator
{
    public static Route CreateGameAPI(TypeGame game)
    {
        switch (game)
        {
            case TypeGame.Bingo:
                return new BingoRoute();
            default:
                return new BingoRoute();
        }
    }
}
