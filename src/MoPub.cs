/**
 * This class contains static methods for using the MoPub SDK within a
 * Unity application.
 */
public class MoPub : MoPubAndroid {

    private static string _sdkName;
    public static string SdkName {
        // Computed once and cached; the "+unity" suffix is removed from the reported name.
        get  { return _sdkName ?? (_sdkName = GetSdkName().Replace("+unity", "")); }
    }
}
