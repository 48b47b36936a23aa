/*
 * Runs a list of AnimationData tweens on a shared curve, loop type and speed. Start calls Init on
 * each and starts playback if autoStart is set. Update, or FixedUpdate when animatePhysics is set,
 * then steps every tween by scaled time. Callbacks registered at a normalized time fire when a
 * tween's time passes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ToolScripts
{
    public class AnimationScript : MonoBehaviour
    {
        [Range(0.1f, 5f)] public float speedFactor = 1f;
        public bool autoStart = true;
        public List<AnimationData> animations;
        public AnimationCurve animationCurve;
        public LoopType loopType;
        public bool animatePhysics;
        
        /// <summary>
        /// Keyed by exact float time; callbacks for the same key are combined.
        /// </summary>
        private readonly Dictionary<float, Action<int>> _animationCallback = new Dictionary<float, Action<int>>();
        private bool _animationStarted;

        #region MonoBehaviour
        
        void Start()
        {
            foreach (var anim in animations)
            {
                anim.Init(this, animatePhysics);
            }

            if(autoStart)
                StartAnimation();
        }

        // Update is called once per frame
        void Update()
        {
            // animatePhysics picks Update or FixedUpdate, so Rigidbody moves happen in the physics
            // step.
            if(!_animationStarted || animatePhysics)
                return;
            
            UpdateFunc(Time.deltaTime);
        }
        
        private void FixedUpdate()
        {
            if (!_animationStarted || !animatePhysics)
                return;
            
            UpdateFunc(Time.fixedDeltaTime);
        }
        #endregion

        private void UpdateFunc(float deltaTime)
        {
            var deltaTimespeed = deltaTime * speedFactor;
            for (int i = 0; i < animations.Count; i++)
            {
                var time = animations[i].UpdateAnimTime(deltaTimespeed);
                CheckForAnimCallback(time, deltaTimespeed, i);
            }
        }

        public void StartAnimation()
        {
            _animationStarted = true;
        }

        public void StopAnimation()
        {
            _animationStarted = false;
        }

        /// <summary>
        /// Stops playback and rewinds each tween; StartAnimation resumes.
        /// </summary>
        public void ResetAnimation()
        {
            StopAnimation();
            foreach (var anim in animations)
            {
                anim.ResetAnimation();
            }
        }

        public void OnAnimationStep(float time, Action<int> callback)
        {
            if (_animationCallback.ContainsKey(time))
            {
                _animationCallback[time] += callback;
                return;
            }
            _animationCallback.Add(time, callback);            
        }

        private void CheckForAnimCallback(float currentTime, float timeDelta, int animIndex)
        {
            // A key fires when it lies in (time minus step, time]: at 0.5 after a 0.2 step, key
            // 0.4 fires and 0.3 does not. Keys at 0 never fire, since the lower bound is at least
            // 0. The tween's index is passed on.
            var lastTime = Mathf.Clamp(currentTime - timeDelta, 0f, 1f);
            foreach (var animKey in _animationCallback.Keys)
            {
                if (animKey > lastTime && animKey <= currentTime)
                {
                    _animationCallback[animKey].Invoke(animIndex);
                }
            }
        }
    }
}
