/// <summary>
/// Adds no members; all behavior is inherited from AbstractNativeAd.
/// </summary>
public class MoPubStaticNativeAd : AbstractNativeAd
{

}
