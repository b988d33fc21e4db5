// Stand-in for the store/billing service; not its code. It answers unpaid: nothing is owned until a
// test records a purchase with RecordPurchase.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IAP
{
    public class StoreManager
    {
        private static StoreManager instance;

        static StoreManager()
        {
            Host.Resetting += () => instance = null;
        }

        public static StoreManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StoreManager();
                }
                return instance;
            }
        }

        private readonly HashSet<IAPItemID> purchased = new HashSet<IAPItemID>();

        public event Action<string> InAppPurchuaseSuccess;

        /// <summary>
        /// True when the item has been bought; the stand-in knows no bundles, so an item's only
        /// dependency is itself.
        /// </summary>
        public bool ItemOrDependenciesPurchaseCheck(IAPItemID item)
        {
            return purchased.Contains(item);
        }

        /// <summary>
        /// Test side: a completed purchase of the item, which raises InAppPurchuaseSuccess with its id.
        /// </summary>
        public void RecordPurchase(IAPItemID item)
        {
            purchased.Add(item);
            OnInAppPurchuaseSuccess(item.ToString());
        }

        private void OnInAppPurchuaseSuccess(string item)
        {
            if (InAppPurchuaseSuccess != null)
            {
                InAppPurchuaseSuccess(item);
            }
        }
    }
}
