/// <summary>
/// The leaderboard's grid: the same grid under the name the rank panel uses.
/// </summary>
public class InfinityGridLayoutGroupRank : InfinityGridLayoutGroup
{
}
