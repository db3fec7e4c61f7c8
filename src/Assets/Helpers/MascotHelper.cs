/*
 * Shows at most one mascot at a time, chosen from the children of a "Mascots" object under the GUI
 * canvas. Set hides and unsubscribes the previously shown mascot. It then finds the requested one
 * in a per-pack cache, which is built the first time a pack is used by scanning for children named
 * "<packId>_<MascotType>". Clicks on the shown mascot are forwarded to the current GUI manager,
 * and all errors are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Enums;
using UnityEngine;

namespace Assets.Helpers
{
    public static class MascotHelper
    {
        private static GameObject _prevMascot;
        private static Transform _mascotsTransform;
        private static object _lock = new object();

        /// <summary>
        /// Keyed by pack id, then mascot type; each pack is scanned only once, so children added
        /// later are not picked up.
        /// </summary>
        private static Dictionary<int, Dictionary<MascotType, GameObject>> _mascots = new Dictionary<int, Dictionary<MascotType, GameObject>>();

        private static Transform MascotsTransform
        {
            get
            {
                // The child is looked up on first use and the result is kept for later calls.
                if (_mascotsTransform == null)
                    _mascotsTransform = Game.World.Gui.Canvas.transform.FindChild("Mascots");
                return _mascotsTransform;
            }
        }

        public static void Set(MascotType mascotType)
        {
            if (_prevMascot != null)
            {
                // Nested tries mean a failed unsubscribe still lets the mascot be deactivated, and
                // the finally block clears the reference even if deactivation throws.
                try
                {
                    try
                    {
                        UnityUiHelper.UnSubscribe(_prevMascot);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.Message);
                    }

                    _prevMascot.SetActive(false);
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message);
                }
                finally
                {
                    _prevMascot = null;
                }
            }

            // mb0 means no mascot, so the method returns after the previous one has been hidden.
            if (mascotType == MascotType.mb0)
                return;

            try
            {
                Dictionary<MascotType, GameObject> packMascots;
                if (!_mascots.TryGetValue(Packs.PackManager.CurentPackId, out packMascots))
                {
                    packMascots = new Dictionary<MascotType, GameObject>();

                    var lookupString = Packs.PackManager.CurentPackId + "_";
                    foreach (var mx in MascotsTransform.OfType<Transform>().Where(c => c.name.StartsWith(lookupString)))
                    {
                        // For pack 3, a child named "3_mb0" becomes "mb0" and parses to
                        // MascotType.mb0. A name that is not an enum member throws before
                        // _mascots.Add, so that pack is not cached and is rescanned on the next
                        // call.
                        var mType = (MascotType)Enum.Parse(typeof(MascotType), mx.name.Replace(lookupString,string.Empty));
                        packMascots.Add(mType, mx.gameObject);
                    }

                    _mascots.Add(Packs.PackManager.CurentPackId, packMascots);
                }

                GameObject mascot;
                if (!packMascots.TryGetValue(mascotType, out mascot))
                {
                    Debug.Log("Mascot not found X_X");
                    return;
                }

                // Stored before activation so that the next Set can hide and unsubscribe this
                // mascot.
                _prevMascot = mascot;
                mascot.SetActive(true);
                UnityUiHelper.Subscribe(mascot, OnClick);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }

        private static void OnClick(GameObject obj)
        {
            try
            {
                if (Game.World.Gui.CurrentManager != null)
                    Game.World.Gui.CurrentManager.OnClick(obj);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }
    }
}
