// Stand-in for the analytics service's SDK (global AppsFlyer): nothing is sent; it keeps what the
// game gives it.
public static class AppsFlyer
{
    public static string devKey;
    public static string appId;
    public static string callbackObject;

    public static void setAppsFlyerKey(string key) => devKey = key;

    public static void setAppID(string id) => appId = id;

    public static void init(string key, string callbackObjectName)
    {
        devKey = key;
        callbackObject = callbackObjectName;
    }
}
