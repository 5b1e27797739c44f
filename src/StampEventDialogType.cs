/// <summary>
/// Stamp event state: the open dialog, whether a reward awaits, and gachapon eligibility.
/// </summary>
public enum StampDialog
{
    None,
    Map,
    Reward,
    QR,
    SelectGame,
    OpenningGachapon,
    ShowReward
}

public enum StampEvent
{
    None,
    ReadyToClaimReward,
}

public enum StampGachapon
{
    None,
    FirstLogin,
    FirstLoginAndFinishStamp,
    AlreadyReceived,
}
