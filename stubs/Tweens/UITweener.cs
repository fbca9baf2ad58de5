// Stand-in for the NGUI-style tween components (UITweener and the TweenAlpha/Position/Scale/Rotation
// components the project's prefabs carry). A tween runs over frames in Update from `from` to `to`
// over `duration` seconds after `delay`, shaped by `animationCurve`, once, looping or ping-ponging;
// a tween that ends (style Once) disables itself.
using AnimationOrTween;
using UnityEngine;

namespace AppGame.App
{
    public abstract class UITweener : MonoBehaviour
    {
        public enum Style
        {
            Once,
            Loop,
            PingPong
        }

        public AnimationCurve animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        public Style style = Style.Once;
        public bool ignoreTimeScale = true;
        public float delay = 0f;
        public float duration = 1f;

        private float mFactor = 0f;
        private bool mStarted = false;
        private float mStartTime = 0f;
        private Direction mDirection = Direction.Forward;

        private float AmountPerDelta
        {
            get
            {
                float amount = duration > 0f ? 1f / duration : 1000f;
                return mDirection == Direction.Reverse ? -amount : amount;
            }
        }

        private void Update()
        {
            DoUpdate();
        }

        private void DoUpdate()
        {
            float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
            if (!mStarted)
            {
                delta = 0f;
                mStarted = true;
                mStartTime = time + delay;
            }
            if (time < mStartTime)
            {
                return;
            }
            mFactor += duration == 0f ? 1f : AmountPerDelta * delta;
            if (style == Style.Loop)
            {
                if (mFactor > 1f)
                {
                    mFactor -= Mathf.Floor(mFactor);
                }
            }
            else if (style == Style.PingPong)
            {
                if (mFactor > 1f)
                {
                    mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                    mDirection = Direction.Reverse;
                }
                else if (mFactor < 0f)
                {
                    mFactor = -mFactor;
                    mFactor -= Mathf.Floor(mFactor);
                    mDirection = Direction.Forward;
                }
            }
            if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
            {
                mFactor = Mathf.Clamp01(mFactor);
                Sample(mFactor);
                enabled = false;
            }
            else
            {
                Sample(mFactor);
            }
        }

        private void Sample(float factor)
        {
            float val = Mathf.Clamp01(factor);
            OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val);
        }

        /// <summary>Plays in the given direction from where the tween stands.</summary>
        public void Play(bool forward)
        {
            mDirection = forward ? Direction.Forward : Direction.Reverse;
            enabled = true;
            DoUpdate();
        }

        public void PlayReverse()
        {
            Play(false);
        }

        /// <summary>Back to the start of the current direction (`from` forward, `to` in reverse).</summary>
        public void ResetToBeginning()
        {
            mStarted = false;
            mFactor = mDirection == Direction.Reverse ? 1f : 0f;
            Sample(mFactor);
        }

        /// <summary>Plays again from the beginning in the given direction.</summary>
        public void RePlay(bool forward = true)
        {
            mDirection = forward ? Direction.Forward : Direction.Reverse;
            ResetToBeginning();
            Play(forward);
        }

        protected abstract void OnUpdate(float factor);
    }
}
