using Assets.UI.Base;
using UnityEngine;

namespace Assets.Game.World
{
    public static class Gui
    {
        /// <summary>The scene's canvas; the screens and the mascots are its children.</summary>
        public static GameObject Canvas;

        /// <summary>The manager of the screen in view.</summary>
        public static IManager CurrentManager;
    }
}
