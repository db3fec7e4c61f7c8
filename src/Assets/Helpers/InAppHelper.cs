/*
 * Tracks Google Play in-app purchases and gates selling on them. Connect attaches the billing
 * event handlers once and starts billing init. When billing is supported, the inventory is
 * queried, and owned product ids are loaded into _purchases. The helper is then marked connected
 * and the owned state is pushed to SecurePrefs. Sell plays the no-money sound until inventory has
 * loaded or when the product is already owned; otherwise it starts a purchase, and a successful
 * purchase is recorded and refreshes the store screen. Product ids are PurchaseType enum names, so
 * those names must match the store's product ids.
 */
using System.Collections.Generic;
using Assets.UI.Enums;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace Assets.Helpers
{
    public static class InAppHelper
    {
        /// <summary>
        /// Guards the handler subscription, so repeated Connect calls do not attach every handler
        /// again and make each event fire more than once.
        /// </summary>
        private static bool _isInited;
        private static bool _isConnected;
        private static bool _isError;

        private static readonly ObscuredString ENCODE_PUBLIC_KEY =
            "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

        private static readonly Dictionary<string, bool> _purchases = new Dictionary<string, bool>();

        public static bool IsError()
        {
            return _isError;
        }

        public static void Connect()
        {
            if (!_isInited)
            {
                GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
                GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
                GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
                GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
                GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
                GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
                _isInited = true;
            }

            // Cleared on every Connect so a retry starts clean; it is set again only by
            // billingNotSupportedEvent or queryInventoryFailedEvent.
            _isError = false;

            // _isConnected becomes true only after a successful inventory query, so each Connect
            // re-runs init until that happens.
            if (!_isConnected)
                GoogleIAB.init(ENCODE_PUBLIC_KEY);
        }

        public static void Sell(PurchaseType type)
        {
            // Selling is blocked before inventory has loaded and for any product id already in
            // _purchases; both cases play the no-money sound instead of opening a purchase.
            if (!_isConnected || IsPurchaseSold(type))
            {
                Assets.Game.World.Audios.PlayNoMoney();
                return;
            }
            GoogleIAB.purchaseProduct(type.ToString());
        }

        public static bool IsConnected()
        {
            return _isConnected;
        }

        public static bool IsPurchaseSold(PurchaseType purchaseType)
        {
            // Only key presence matters; the stored bool is always true and is not read here.
            return _purchases.ContainsKey(purchaseType.ToString());
        }

        public static void CheckPurchases()
        {
            SecurePrefs.SecureItems.CheckPurchases(IsPurchaseSold(PurchaseType.mbdisableads),
                                                               IsPurchaseSold(PurchaseType.mbbuy1500),
                                                               IsPurchaseSold(PurchaseType.mbbuy5000),
                                                               IsPurchaseSold(PurchaseType.mbbuy25000),
                                                               IsPurchaseSold(PurchaseType.mbbuy50000));
        }

        private static void billingSupportedEvent()
        {
            GoogleIAB.queryInventory(new[]
            {
                PurchaseType.mbdisableads.ToString(),
                PurchaseType.mbbuy1500.ToString(),
                PurchaseType.mbbuy5000.ToString(),
                PurchaseType.mbbuy25000.ToString()
            });
        }

        private static void billingNotSupportedEvent(string error)
        {
            _isError = true;
        }

        private static void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            // The dictionary is rebuilt from scratch so that products no longer reported are
            // dropped. Duplicate ids are skipped because Dictionary.Add throws on an existing key.
            _purchases.Clear();
            foreach (var p in purchases)
                if (!_purchases.ContainsKey(p.productId))
                    _purchases.Add(p.productId, true);
            _isConnected = true;

            CheckPurchases();
        }

        private static void queryInventoryFailedEvent(string error)
        {
            _isError = true;
        }

        private static void purchaseSucceededEvent(GooglePurchase purchase)
        {
            // The product id is parsed back to the enum case-insensitively; an id with no matching
            // member makes Enum.Parse throw here, before anything is recorded.
            var type = (PurchaseType)System.Enum.Parse(typeof(PurchaseType), purchase.productId, true);
            SecurePrefs.SecureItems.OnPurchaseSell(type);
            if (!_purchases.ContainsKey(purchase.productId))
                _purchases.Add(purchase.productId, true);
            // The UI is refreshed only when the store screen is showing, so its owned or sold
            // state updates.
            if (Game.World.Gui.CurrentManager is UI.StoreManager) Game.World.Gui.CurrentManager.RefreshManager();
        }

        private static void purchaseFailedEvent(string error, int response)
        {
            Debug.Log(error);
        }

    }
}
