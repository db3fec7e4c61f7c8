using Assets.Helpers;
using UnityEngine;

namespace Assets.Game.World
{
    /// <summary>
    /// The game's start: the engine calls Awake and then Start on the scene's World object.
    /// </summary>
    public class World : MonoBehaviour
    {
        public static World Instance;

        public GameObject Canvas;

        public Cicle Cicle;

        protected void Awake()
        {
            Instance = this;
            Gui.Canvas = Canvas;
            Cicle = new Cicle();
        }

        protected void Start()
        {
            AdHelper.PrepareAds();
            Cicle.StateChange(GameState.Splash);
        }
    }
}
