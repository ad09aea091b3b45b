// Stand-in for uTools' base tween class, written from the tweens in src/uTools that derive from
// it: after the delay, Update moves the factor from 0 to 1 over the duration, then stops.
using UnityEngine;

namespace uTools
{
	public abstract class uTweener : MonoBehaviour
	{
		public float duration = 1f;
		public float delay;
		float _elapsed;

		/// <summary>The tween of type T on the object, added if missing, restarted over the duration.</summary>
		public static T Begin<T>(GameObject go, float duration) where T : uTweener
		{
			T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
			comp.duration = duration;
			comp._elapsed = 0f;
			comp.enabled = true;
			return comp;
		}

		public void Sample(float factor, bool isFinished)
		{
			OnUpdate(factor, isFinished);
		}

		protected abstract void OnUpdate(float factor, bool isFinished);

		public virtual void SetStartToCurrentValue() { }
		public virtual void SetEndToCurrentValue() { }
		public virtual void SetCurrentValueToStart() { }
		public virtual void SetCurrentValueToEnd() { }

		protected virtual void Update()
		{
			_elapsed += Time.deltaTime;
			if (_elapsed < delay) return;
			float factor = duration > 0f ? Mathf.Clamp01((_elapsed - delay) / duration) : 1f;
			Sample(factor, factor >= 1f);
			if (factor >= 1f) enabled = false;
		}
	}
}
