/*
 * Wraps an Android Java purchase object as the ads API's ICustomInAppPurchase. Reading the product
 * ID and recording a resolution are both forwarded to that object as Java method calls.
 */
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Android
{
    internal class CustomInAppPurchase : ICustomInAppPurchase
    {

        private AndroidJavaObject purchase;

        public CustomInAppPurchase(AndroidJavaObject purchase)
        {
            this.purchase = purchase;
        }

        public string ProductId
        {
            get
            {
                // Each read calls into Java again, because the ID is not cached here.
                return this.purchase.Call<string>("getProductId");
            }
        }

        public void RecordResolution(PurchaseResolutionType resolution)
        {
            this.purchase.Call("recordResolution", (int)resolution);
        }
    }
}
