using UnityEngine;

namespace Assets.UI.Base
{
    /// <summary>
    /// A screen's manager: Cicle refreshes it when its screen is shown, and clicks on the
    /// screen's buttons (or on a mascot) are passed to OnClick.
    /// </summary>
    public interface IManager
    {
        void RefreshManager ();

        void OnClick (GameObject obj);
    }
}
