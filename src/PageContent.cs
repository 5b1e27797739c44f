/*
 * Pages of the SDK interface, from login and home through games, stamps, scanner, news and
 * rewards.
 */
using System;

/// <summary>
/// Content Type = the type of content in SDK
/// </summary>
public enum PageContent
{
    Login,
    Home,
    Game,
    Round,
    GamePlay,
    History,
    Stamp,
    Scanner,
    News,
    Menu,
    ItemCodeHistory,
    OpenReward
}
