using System;
using Assets.Game.Enums;
using Assets.Helpers.Contracts;
using Assets.Packs;
using Assets.UI.Enums;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Assets.Helpers.SecurePrefs
{
    /// <summary>
    /// Coins, purchases, unlocked modes and the player's reached values, kept in ObscuredPrefs.
    /// </summary>
    public static class SecureItems
    {
        public static long Coins
        {
            get { return ObscuredPrefs.GetInt(GameCenterHelper.CoinsKey, 0); }
        }

        /// <summary>Sets the coins to the given total.</summary>
        public static void ChangeCoins(int coins)
        {
            ObscuredPrefs.SetInt(GameCenterHelper.CoinsKey, coins);
            ObscuredPrefs.Save();
        }

        /// <summary>
        /// Easy is never locked. A packId of -1 means the current pack; the other modes are
        /// unlocked by the pack's old unlock keys.
        /// </summary>
        public static bool IsModeLocked(HardMode mode, int packId = -1)
        {
            if (mode == HardMode.Easy)
                return false;
            if (packId == -1)
                packId = PackManager.CurentPackId;
            var flag = (DifficultyFlags)Enum.Parse(typeof(DifficultyFlags), mode.ToString());
            return (GameCenterHelper.GetObsolettePackModes(packId) & flag) == 0;
        }

        public static bool IsPurchase(PurchaseType type)
        {
            return ObscuredPrefs.GetInt(GameCenterHelper.PurchasesKey + "_" + type, 0) == 1;
        }

        /// <summary>Records the purchase; a coin pack also adds its coins.</summary>
        public static void OnPurchaseSell(PurchaseType type)
        {
            ObscuredPrefs.SetInt(GameCenterHelper.PurchasesKey + "_" + type, 1);
            switch (type)
            {
                case PurchaseType.mbbuy1500:
                    GameCenterHelper.AddCoins(1500);
                    break;
                case PurchaseType.mbbuy5000:
                    GameCenterHelper.AddCoins(5000);
                    break;
                case PurchaseType.mbbuy25000:
                    GameCenterHelper.AddCoins(25000);
                    break;
                case PurchaseType.mbbuy50000:
                    GameCenterHelper.AddCoins(50000);
                    break;
            }
            ObscuredPrefs.Save();
        }

        /// <summary>
        /// Takes one owned flag per purchase, in PurchaseType order, and records each owned
        /// purchase that is not recorded yet.
        /// </summary>
        public static void CheckPurchases(bool disableAds, bool buy1500, bool buy5000, bool buy25000, bool buy50000)
        {
            var owned = new[] { disableAds, buy1500, buy5000, buy25000, buy50000 };
            for (int i = 0; i < owned.Length; i++)
            {
                if (owned[i] && !IsPurchase((PurchaseType)i))
                    OnPurchaseSell((PurchaseType)i);
            }
        }

        // The game stores these as it is played; their keys differ from GameCenterHelper's
        // quest goals (KittensCount, ReachLevel).
        public static long MaxPoints
        {
            get { return Convert.ToInt64(ObscuredPrefs.GetString("MaxPoints", "0")); }
        }

        public static int MaxPointLevel
        {
            get { return ObscuredPrefs.GetInt("MaxPointLevel", 0); }
        }

        public static int PointLevel
        {
            get { return ObscuredPrefs.GetInt("PointLevel", 0); }
        }

        public static int KittensCount
        {
            get { return ObscuredPrefs.GetInt("KittensCollected", 0); }
        }
    }
}
