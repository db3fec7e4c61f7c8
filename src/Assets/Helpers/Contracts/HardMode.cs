/*
 * The four game modes, numbered 0 to 3 rather than as DifficultyFlags bits.
 */
namespace Assets.Helpers.Contracts
{
    public enum HardMode
    {
        Easy,
        Medium,
        Hard,
        NightMare
    }
}
