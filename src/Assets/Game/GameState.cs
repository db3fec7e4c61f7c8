namespace Assets.Game
{
    /// <summary>
    /// The game's states. Splash, Settings, Store and SelectGame have a screen of the same name
    /// under the canvas; the others belong to screens outside these scripts.
    /// </summary>
    public enum GameState
    {
        Splash,
        Settings,
        Gifts,
        Kittens,
        HardMode,
        SelectGame,
        GameStarted,
        Store,
        Language,
        Cloud
    }
}
