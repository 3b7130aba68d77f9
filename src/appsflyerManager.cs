using UnityEngine;

public class appsflyerManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");
        // Key and app ID are set first; the second argument names the callback receiver.
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
