using UnityEngine;

namespace GameUI
{
    /// <summary>
    /// The canvas: the UI camera and the game's panels.
    /// </summary>
    public class UiManagerNew : MonoBehaviour
    {
        public static UiManagerNew Instance;

        public Camera uiCamera;
        public MainMenuUi mainMenuUi;
        public FinishUi finishUi;
        public BonusLoadingUi bonusLoadingUi;
        public BonusFinishUi bonusFinishUi;

        void Awake()
        {
            Instance = this;
        }
    }
}
