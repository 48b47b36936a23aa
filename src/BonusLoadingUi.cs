/*
 * Plays the bonus-level loading screen. A coroutine widens the loading bar over two seconds and
 * then runs the caller's callback. Meanwhile, two AnimationScript components added at runtime
 * scale the bonus letters in one after another and slide the level text up from below. The bar's
 * size in the scene is read in Awake as its full size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameUI;
using ToolScripts;
using UnityEngine;

public class BonusLoadingUi : MonoBehaviour
{
    public RectTransform loadingBar;
    public List<Transform> bonusLetters;
    public AnimationCurve bonusAnimCurve;
    public RectTransform levelText;

    private float loadingTime = 2f;
    public float animationSpeed = 2f;
    
    private float fullWidth;
    private float height;

    private void Awake()
    {
        fullWidth = loadingBar.sizeDelta.x;
        height = loadingBar.sizeDelta.y;
    }

    public void StartLoading(Action callback)
    {
        gameObject.SetActive(true);
        // Empties the bar; its full width was stored in Awake.
        loadingBar.sizeDelta = new Vector2(0, height);
        StartCoroutine(LoadingBarFilling(callback));
        CreateAnimationForBonusText();
        CreateAnimationForLevelText();
    }

    private IEnumerator LoadingBarFilling(Action callback)
    {
        var time = loadingTime;
        while (true)
        {
            time -= Time.deltaTime;
            // The lerp t is the elapsed share of loadingTime, so the bar is full when the callback
            // runs.
            loadingBar.sizeDelta = new Vector2(Mathf.Lerp(0f, fullWidth, (loadingTime - time) / loadingTime), height);
            if (time <= 0f)
                break;
            
            yield return null;
        }
        
        callback?.Invoke();
    }

    private void CreateAnimationForBonusText()
    {
        // Unity calls the new component's Start before its first Update, so the settings assigned
        // below are in place when it runs Init and auto-starts.
        var anim = gameObject.AddComponent<AnimationScript>();
        anim.animationCurve = bonusAnimCurve;
        anim.loopType = LoopType.Once;
        anim.speedFactor = animationSpeed;
        anim.animatePhysics = false;
        var animationList = new List<AnimationData>();
        for (int i = 0; i < bonusLetters.Count; i++)
        {
            // Delays count scaled time (deltaTime times speedFactor), so with animationSpeed 2 the
            // letters start 0.1 s, 0.35 s, 0.6 s and so on after the screen appears.
            var animationData = new AnimationData
            {
                transform = bonusLetters[i],
                animationType = AnimationType.Scale,
                startValue = Vector3.zero,
                destValue = Vector3.one,
                localSpace = true,
                delayOnStart = i * .5f + .2f
            };
            animationList.Add(animationData);
        }
        
        anim.animations = animationList;
    }
    
    private void CreateAnimationForLevelText()
    {
        //Poistema
        var destPosition = levelText.position;
        //posuniem ho aby som ho nevidel na zaciatku inak by prekazal
        levelText.position = transform.position - UiManagerNew.Instance.uiCamera.orthographicSize * 1.1f * Vector3.up;

        // The text was moved down by 1.1 times the camera's orthographic size (its half-height),
        // and startValue below reads that moved position, so it slides up from out of view into
        // its scene position.
        var anim = gameObject.AddComponent<AnimationScript>();
        anim.animationCurve = AnimationCurve.EaseInOut(0,0,1,1);
        anim.loopType = LoopType.Once;
        anim.speedFactor = animationSpeed * 1.5f;
        anim.animatePhysics = false;
        // With speedFactor at 1.5 times animationSpeed (3 with the default of 2), the 4-second
        // delay is about 1.33 s of real time.
        anim.animations = new List<AnimationData>
        {
            new AnimationData
            {
                transform = levelText,
                animationType = AnimationType.Move,
                localSpace = false,
                startValue = levelText.position,
                destValue = destPosition,
                delayOnStart = 4f
            }
        };
    }
}
