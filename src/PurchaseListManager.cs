/*
 * Builds the list of products for sale by merging server data with store details from the native
 * layer. SetListData asks the server for the list. On success it stores the result and its items,
 * resets the retry count, and requests native purchase data, with DeserializeNative subscribed to
 * the native receiver's event. DeserializeNative parses the JSON, reads the list under the item
 * list key, and copies market data onto each server product with a matching id. A parse failure
 * with no earlier native list requests the data again, for at most three requests in total.
 */
using MiniJSON;
using President.Models;
using President.Networking;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

namespace President
{
    public class PurchaseListManager : Singleton<PurchaseListManager>
    {
        private const string ANDROID_LIST_KEY = "ItemList";
        private List<PurchaseDetailModel> m_nativeList;
        private List<PurchaseModel> m_purchaseList;
        private PurchaseListResult m_purchaseResult;

        public List<PurchaseDetailModel> nativeList { get { return m_nativeList; } }
        public List<PurchaseModel> purchaseList { get { return m_purchaseList; } }
        public PurchaseListResult purchaseResult { get { return m_purchaseResult; } }

        public List<string> productIds
        {
            get
            {
                // Needs the server list to be loaded first; Select on a null list throws.
                return purchaseList.Select(x => x.productId).ToList();
            }
        }

        private int retry = 0;

        public void SetListData() {
            CheckDB();
        }

        private void CheckDB() {
            HttpManager.I.PurchaseList((Error e, PurchaseListResult m) =>
                {
                    // On a server error nothing more happens and no retry is made here.
                    if (!e.hasError) {
                        m_purchaseResult = m;
                        m_purchaseList = m_purchaseResult.items;
                        this.retry = 0;
                        CheckNative();
                    }
                }
            );
        }
        private void CheckNative() {
            // retry counts failed parses; requests go out at 0, 1 and 2, and none at 3.
            if (this.retry < 3) {
                SingletonBehaviour<NativeReceiver>.Instance.OnReceivePurchaseDetail += DeserializeNative;
                Native.Instance.GetPurchaseData();
            }
        }

        private void DeserializeNative(string json) {
            // A null or empty payload is ignored and nothing is merged.
            if (!string.IsNullOrEmpty(json)) {
                try {
                    var dic = Json.Deserialize(json) as Dictionary<string, object>;
                    m_nativeList = ObjSerializer.Deserialize<List<PurchaseDetailModel>>(new DeserializationRoot(dic[ANDROID_LIST_KEY]));
                } catch( Exception e ) {
                    e.DetectUnsupportedException();
                    // If an earlier parse succeeded, the failure keeps that older list and still
                    // merges it below.
                    if( m_nativeList == null ) {
                        // リストが空の場合、データが壊れているとみなす
                        ++retry;
                        CheckNative();
                        return;
                    }
                }
                // 割り振り
                foreach(var native in nativeList) {
                    // Native entries with no matching server product are skipped; only the first
                    // product with that id is updated.
                    var purchase = purchaseList.Find(x => x.productId == native.productId);
                    if(purchase != null) {
                        purchase.SetMarketData (native);
                    }
                }
            }
        }
    }
}
