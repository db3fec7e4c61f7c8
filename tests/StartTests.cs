/*
 * Checks that loading the program enters the splash state, with the splash manager current, the
 * canvas's Splash child active and "Ads prepared" logged.
 */
using Assets.Game;
using Assets.Game.World;
using Assets.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartedSceneShowsTheStartMenu()
    {
        Program.Load();

        Assert.Equal(GameState.Splash, World.Instance.Cicle.State);
        Assert.IsType<SplashManager>(Gui.CurrentManager);
        Assert.True(Program.Canvas.transform.FindChild("Splash").gameObject.activeSelf);
        // The whole log is checked as one string, so the text may appear anywhere in it.
        Assert.Contains("Ads prepared", Log.ToString());
    }
}
