/*
 * Describes one tween of a transform's position, rotation or scale and steps it. AnimationScript
 * calls Init once, then UpdateAnimTime every frame with scaled time, and gets back a normalized
 * time. The tween waits out a start delay, moves that time toward destAnimTime, and on arrival
 * holds, reverses or restarts by the owner's loop type. The owner's curve turns the time into a
 * lerp factor between startValue and destValue, and with physics on a kinematic Rigidbody carries
 * the moves.
 */
using System;
using UnityEngine;

namespace ToolScripts
{
    [Serializable]
    public class AnimationData
    {
        public enum AnimState:int
        {
            Started = 0,
            Running,
            Finished
        }

        /// <summary>
        /// Set by Init; its curve and loop type are read on every step, so Init must run before
        /// UpdateAnimTime or ResetAnimation.
        /// </summary>
        private AnimationScript _baseScript;   

        public Transform transform;
        public bool localSpace = true;
        
        //values
        private AnimState _animState;
        public AnimationType animationType;
        public Vector3 startValue;
        public Vector3 destValue;
        public Vector3 currentValue;
        /// <summary>
        /// Destination minus start, fixed in Init; incremental loops add it to each new start.
        /// </summary>
        private Vector3 _animDistance;
        
        //callback
        public Action onAnimationStarted;
        public Action onAnimationFinished;

        //other param
        private float _animTime;
        public int destAnimTime;
        public float timeOffset;
        public bool incremental;
        public bool useDestValueAsDelta;
        public float delayOnStart;
        public float delayOnFinish;
        private float _currentDelayTime;
        private Rigidbody _rigidbody; 
        

        public Vector3 Position
        {
            get
            {
                return localSpace ? transform.localPosition : transform.position;
            }
            set
            {
                // With a Rigidbody, moves go through MovePosition so they take effect in the
                // physics step.
                if (_rigidbody)
                {
                    if (localSpace)
                    {
                        // Turns a local delta into a world delta: the lossy-to-local scale ratio
                        // is the parents' scale, and rotation times the inverse local rotation is
                        // the parents' rotation; a parent scaled 2 makes a local step of 1 a world
                        // step of 2.
                        var deltaMove = value - transform.localPosition;
                        var deltaX = deltaMove.x * (transform.lossyScale.x / transform.localScale.x);
                        var deltaY = deltaMove.y * (transform.lossyScale.y / transform.localScale.y);
                        var deltaZ = deltaMove.z * (transform.lossyScale.z / transform.localScale.z);
                        var deltaLocalPos = new Vector3(deltaX, deltaY, deltaZ);
                        deltaLocalPos = (transform.rotation *
                                         Quaternion.Inverse(transform.localRotation)) * deltaLocalPos;
                        var deltaPos = transform.position + deltaLocalPos;

                        _rigidbody.MovePosition(deltaPos);
                        return;
                    }
                    
                    _rigidbody.MovePosition(value);
                }
                else
                {
                    if (localSpace)
                        transform.localPosition = value;
                    else
                        transform.position = value;
                }
            }
        }

        public Vector3 Rotation
        {
            get
            {
                return localSpace ? transform.localEulerAngles : transform.eulerAngles;
            }
            set
            {
                if (_rigidbody)
                {
                    // Adds the change from the current angles onto the world angles, so
                    // local-space targets also work through the body.
                    var deltaRotation = value - Rotation;
                    var destRotation = transform.eulerAngles + deltaRotation;
                    _rigidbody.MoveRotation(Quaternion.Euler(destRotation));
                }
                else
                {
                    if (localSpace)
                        transform.localEulerAngles = value;
                    else
                        transform.eulerAngles = value;
                }
            }
        }
        public Vector3 Scale
        {
            get
            {
                return localSpace ? transform.localScale : transform.lossyScale;
            }
            set
            {
                if (localSpace)
                    transform.localScale = value;
                else
                {
                    var lossyScale = transform.lossyScale;
                    var localScale = transform.localScale;
                    // Scales local scale by wanted over current world scale: local 1 with lossy 2
                    // and a wanted world scale of 4 gives local 2.
                    localScale =
                        new Vector3(localScale.x * value.x / lossyScale.x,
                            localScale.y * value.y / lossyScale.y,
                            localScale.z * value.z / lossyScale.z);
                    transform.localScale = localScale;
                }
                
                if(_rigidbody)
                    _rigidbody.WakeUp();
            }
        }

        #region Public API

        public void Init(AnimationScript baseScript, bool animatePhysics) //to be run at start of animation
        {
            _baseScript = baseScript;
            _animDistance = destValue - startValue;
            
            if (animatePhysics)
            {
                // Kinematic and without gravity, so only these moves displace it.
                _rigidbody = transform.gameObject.AddComponent<Rigidbody>();
                _rigidbody.useGravity = false;
                _rigidbody.isKinematic = true;
            }

            var pos = animationType == AnimationType.Move ? Position : 
                (animationType == AnimationType.Rotate ? Rotation : Scale);

            // Start and dest become offsets from the current value: at position (1,0,0), a start
            // of 0 and a dest of (0,2,0) become (1,0,0) and (1,2,0).
            if (useDestValueAsDelta)
            {
                startValue += pos;
                destValue += pos;
            }

            destAnimTime = 1;
            // timeOffset lets a tween begin partway; it is clamped to 0 to 1 once the running
            // branch steps it.
            _animTime = timeOffset;
        }

        private Vector3 Evaluate(float animStep)
        {
            // Unclamped, so curve values outside 0 to 1 overshoot the ends.
            return Vector3.LerpUnclamped(startValue, destValue, animStep);
        }

        private void UpdateAnimation(float currentStep)
        {
            currentValue = Evaluate(currentStep);
            switch (animationType)
            {
                case AnimationType.Move:
                    Position = currentValue;
                    break;

                case AnimationType.Rotate:
                    Rotation = currentValue;
                    break;

                case AnimationType.Scale:
                default:
                    Scale = currentValue;
                    break;
            }
        }

        public float UpdateAnimTime(float timeDelta)
        {
            // During a delay the object is held at the curve's start or end value and 0 is
            // returned; the call that ends the delay changes state without advancing time. With
            // delayOnStart 0.5 and steps of 0.3, two calls return 0 and the third starts running.
            if (_animState == AnimState.Started)
            {
                if (_currentDelayTime < delayOnStart)
                {
                    _currentDelayTime += timeDelta;
                    UpdateAnimation(_baseScript.animationCurve.Evaluate(0));
                    return 0;
                }
                onAnimationStarted?.Invoke();
                _currentDelayTime = 0;
                _animState = AnimState.Running;
            }
            else if (_animState == AnimState.Finished)
            {
                // Finished is only reached in ping-pong after arriving at 1: it holds the end for
                // delayOnFinish, then runs back toward 0.
                if (_currentDelayTime < delayOnFinish)
                {
                    _currentDelayTime += timeDelta;
                    UpdateAnimation(_baseScript.animationCurve.Evaluate(1));
                    return 0;
                }
                _currentDelayTime = 0;
                _animState = AnimState.Running;
            }
            else
            {
                // Runs backward when the target is 0; clamping lands exactly on 0 or 1, so the
                // epsilon check fires on the arriving step.
                _animTime += timeDelta * (destAnimTime == 0 ? -1 : 1);
                _animTime = Mathf.Clamp(_animTime, 0, 1);
                if (Mathf.Abs(_animTime - destAnimTime) < Mathf.Epsilon)
                {
                    FinishAnimation();
                }
            }

            UpdateAnimation(_baseScript.animationCurve.Evaluate(_animTime));
            return _animTime;
        }

        public void ResetAnimation()
        {
            _animTime = 0;
            _currentDelayTime = 0;
            _animState = AnimState.Started;
            
            UpdateAnimation(_baseScript.animationCurve.Evaluate(_animTime));
        }

        #endregion

        private void FinishAnimation()
        {
            onAnimationFinished?.Invoke();
            // The callback runs before the loop type is checked, so in ping-pong it fires at both
            // ends.
            if (_baseScript.loopType == LoopType.Once)
                return;
            
            if (_baseScript.loopType == LoopType.PingPong)
            {
                // Arriving at 0 goes back through the start delay, arriving at 1 through the
                // finish delay.
                destAnimTime = destAnimTime == 0 ? 1 : 0;
                _animState = destAnimTime == 1 ? AnimState.Started : AnimState.Finished;
            }
            else
            {
                // Other loop types jump back to 0 and pass through the start delay again.
                _animTime = 0;
                _animState = AnimState.Started;
                if (incremental)
                {
                    // Incremental restarts from the last destination; a rotation's is wrapped into 0
                    // to 360. For example, a destValue of 370 degrees gives a start of 10 and a
                    // destination of 10 plus the distance.
                    startValue = animationType == AnimationType.Rotate
                        ? new Vector3(destValue.x % 360, destValue.y % 360, destValue.z % 360) : destValue;
                    destValue = startValue + _animDistance;
                }
            }
        }
    }
}
