// Plain stand-in of the app store of Plugin.StoreReview (not served here): there is no store to open.
namespace Plugin.StoreReview
{
    public class CrossStoreReview
    {
        public static CrossStoreReview Current { get; } = new CrossStoreReview();

        public void OpenStoreReviewPage(string appId)
        {
        }
    }
}
