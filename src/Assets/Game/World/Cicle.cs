using Assets.Packs;
using Assets.UI.Base;
using UnityEngine;
using HardMode = Assets.Helpers.Contracts.HardMode;

namespace Assets.Game.World
{
    /// <summary>
    /// The game's state machine. A state whose screen is a child of the canvas named after it
    /// shows that screen; the other states are only recorded.
    /// </summary>
    public class Cicle
    {
        private GameObject _screen;

        public GameState State { get; private set; }

        /// <summary>The mode and level of the loaded game.</summary>
        public HardMode Mode { get; private set; }
        public int Level { get; private set; }

        /// <summary>A HardMode param loads the current pack's game in that mode.</summary>
        public void StateChange(GameState state, object param = null)
        {
            State = state;
            var screen = Gui.Canvas.transform.FindChild(state.ToString());
            if (screen != null)
            {
                if (_screen != null)
                    _screen.SetActive(false);
                _screen = screen.gameObject;
                _screen.SetActive(true);
                Gui.CurrentManager = _screen.GetComponent<IManager>();
                Gui.CurrentManager.RefreshManager();
            }
            if (param is HardMode)
                ForceLoad((HardMode)param);
        }

        /// <summary>Loads the current pack's game in the mode at its current level.</summary>
        public void ForceLoad(HardMode mode)
        {
            Mode = mode;
            Level = GameCenterHelper.GetCurrentLevel(PackManager.CurentPackId, mode);
            GameCenterHelper.SaveLastHardMode(mode);
        }
    }
}
