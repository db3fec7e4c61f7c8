using Assets.Game.World;
using Assets.Packs;
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;
using HardMode = Assets.Helpers.Contracts.HardMode;

public class ProgressTests : GameTest
{
    [Fact]
    public void RestoreDefaultCurrentLevelsJudgesEachPackByItsOwnLocks()
    {
        Program.Load();
        ObscuredPrefs.SetInt("Medium_0", 1);
        PackManager.ChangePack(1);
        GameCenterHelper.SaveStarsCount(0, HardMode.Medium, 0, 3);
        GameCenterHelper.SaveStarsCount(0, HardMode.Medium, 1, 2);
        GameCenterHelper.SaveCurrentLevel(0, HardMode.Medium, 50);
        GameCenterHelper.SaveCurrentLevel(1, HardMode.Medium, 7);

        GameCenterHelper.RestoreDefaultCurrentLevels();

        Assert.Equal(2, GameCenterHelper.GetCurrentLevel(0, HardMode.Medium));
        Assert.Equal(7, GameCenterHelper.GetCurrentLevel(1, HardMode.Medium));
        Assert.Equal(HardMode.Easy, World.Instance.Cicle.Mode);
    }
}
