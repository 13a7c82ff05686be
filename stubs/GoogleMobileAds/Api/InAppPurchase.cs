// The GoogleMobileAds stand-in (an ad service is not rebuilt): the in-app purchase types that the
// Android bridge in src/GoogleMobileAds implements. Nothing here makes purchases.
namespace GoogleMobileAds.Api
{
    /// <summary>A purchase offered by the ad service.</summary>
    public interface ICustomInAppPurchase
    {
        string ProductId { get; }

        void RecordResolution(PurchaseResolutionType resolution);
    }

    /// <summary>
    /// How a purchase ended. Its values are defined by the ad service and sent to it as ints; the project
    /// names none of them, so none is listed.
    /// </summary>
    public enum PurchaseResolutionType
    {
    }
}
