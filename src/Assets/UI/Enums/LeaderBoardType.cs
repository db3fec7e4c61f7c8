/*
 * Three leaderboard kinds: stars, coins and points.
 */
namespace Assets.UI.Enums
{
    public enum LeaderBoardType
    {
        Stars,
        Coins,
        Points
    }
}
