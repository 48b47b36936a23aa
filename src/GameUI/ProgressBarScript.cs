using System.Collections;
using UnityEngine;

namespace GameUI
{
    /// <summary>
    /// The season bar, filled to the current stage. Each time it is enabled it animates the fill
    /// from the value it showed last.
    /// </summary>
    public class ProgressBarScript : MonoBehaviour
    {
        public RectTransform fillBar;
        public float fillTime = 1f;
        private float fullWidth;
        private float shownFill;

        public bool FillAnimRunning { get; private set; }

        void Awake()
        {
            fullWidth = fillBar.sizeDelta.x;
        }

        void OnEnable()
        {
            StartCoroutine(FillAnimation());
        }

        private IEnumerator FillAnimation()
        {
            FillAnimRunning = true;
            var startFill = shownFill;
            for (float time = 0; time < fillTime; time += Time.deltaTime)
            {
                SetFill(Mathf.Lerp(startFill, GetStageFill(), time / fillTime));
                yield return null;
            }
            SetFill(GetStageFill());
            FillAnimRunning = false;
        }

        private void SetFill(float fill)
        {
            shownFill = fill;
            fillBar.sizeDelta = new Vector2(fullWidth * fill, fillBar.sizeDelta.y);
        }

        private float GetStageFill()
        {
            return Mathf.Clamp((float)SeasonManager.CurrentStage / SeasonManager.Instance.stageCount, 0, 1);
        }

        /// <summary>
        /// The world point where the fill ends at the current stage; the bar fills from its pivot.
        /// </summary>
        public Vector3 GetCurrentBarPosition()
        {
            return fillBar.TransformPoint(new Vector3(fullWidth * GetStageFill(), 0, 0));
        }
    }
}
