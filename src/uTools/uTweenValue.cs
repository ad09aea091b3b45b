/*
 * Tweens a plain float that drives nothing in the scene; subclasses react through the ValueUpdate
 * hook.
 */
using UnityEngine;

namespace uTools
{
    public class uTweenValue : uTweener
    {
        public float from;
        public float to;

        float mValue = 0;

        public float value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        /// <summary>
        /// Subclass hook that receives the interpolated value after it has been stored on each
        /// update.
        /// </summary>
        virtual protected void ValueUpdate(float value, bool isFinished) { }

        protected override void OnUpdate(float factor, bool isFinished)
        {
            value = from + (to - from) * factor;
            ValueUpdate(value, isFinished);
        }
    }
}
