// Stand-in for the Airpush ad SDK (Com.Airpush.Xamarinlib), an ad service that is not rebuilt
// here: it takes the calls MainActivity makes and shows no ad.
namespace Com.Airpush.Xamarinlib
{
    public class AirpushSdk
    {
        public AirpushSdk(Android.App.Activity activity) { }

        public void AirConfig(int appId, string apiKey, bool testMode, bool showIcon, int adType) { }
    }
}
