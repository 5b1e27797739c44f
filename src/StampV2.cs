/// <summary>
/// Shared enums for build mode, image source, rewards, claim kind and socket close reason, plus a
/// game contract.
/// </summary>
public enum Mode
{
    Local,
    Production,
    Staging
}

public enum SourceImage
{
    Local,
    Http
}

public interface IBaseGame
{
    void Init();
    void LoadUser(bool isNeedToValidate);
}

public enum RewardItem
{
    None,
    Data
}

public enum StampClaimStatus
{
    FreeGachapon,
    Stamp
}

public enum SocketStatus
{
    None,
    CloseByServer,
    EndRound,
}
