using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class MoPubNativeAdsToggler : MonoBehaviour
{
    private void Awake()
    {
        // Disable MoPubNativeAdsToggler component on build.
        if (Application.isPlaying)
        {
            // Disabling in play mode stops Update, so the hide flags and child deactivation only
            // run in the editor.
            enabled = false;
        }
    }

    private void Update()
    {
        // Hide the toggler in the hierarchy and inspector.
        gameObject.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector;

        // Disable and hide all sample ad placements.
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }
}
