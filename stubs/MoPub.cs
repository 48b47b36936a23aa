// Stand-in for the MoPub ads SDK: the base classes the game's MoPub scripts derive from. No ads
// are loaded or shown here.
using UnityEngine;

public class MoPubAndroid
{
    /// <summary>The name the SDK reports of itself, with the platform suffix its Unity plug-in adds.</summary>
    public static string GetSdkName()
    {
        return "MoPub Android SDK+unity";
    }
}

public abstract class AbstractNativeAd : MonoBehaviour
{
}
