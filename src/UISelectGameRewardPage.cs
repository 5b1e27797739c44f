/*
 * The reward game-selection page; nothing calls it beyond finding it.
 */
public class UISelectGameRewardPage : Page
{
}
