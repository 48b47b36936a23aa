/*
 * A panel shows or hides by activating or deactivating its whole object.
 */
using UnityEngine;

namespace GameUI
{
    public class UiPanelBase : MonoBehaviour
    {
        public virtual void Show(bool value)
        {
            gameObject.SetActive(value);
        }
    }
}
