/*
 * Tweens a RectTransform's local scale linearly from `from` to `to`, with the uTweener base
 * supplying the progress factor. Begin configures the tween.
 */
using UnityEngine;

namespace uTools
{
	[AddComponentMenu("uTools/Tween/Tween Scale(uTools)")]
	public class uTweenScale : uTweener
	{
		private RectTransform mRectTransform;
		public RectTransform cachedRectTransform
		{
			get 
			{
				if(mRectTransform == null)
				{
					mRectTransform = GetComponent<RectTransform>();
				}
				return mRectTransform;
			}
		}	

		/// <summary>
		/// Defaults grow the object from nothing to its natural size.
		/// </summary>
		public Vector3 from = Vector3.zero;
		public Vector3 to = Vector3.one;

		public Vector3 value
		{
			get { return cachedRectTransform.localScale; }
			set { cachedRectTransform.localScale = value; }
		}

		/// <summary>
		/// No clamp is applied, so a factor above 1 overshoots `to`; for example, 0 to 1 at factor
		/// 1.2 gives a scale of 1.2.
		/// </summary>
		protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }

		/// <summary>
		/// Start the tweening operation.
		/// </summary>
		
		public static uTweenScale Begin (GameObject go, Vector3 from, Vector3 to, float duration = 1f, float delay = 0)
		{
			uTweenScale comp = uTweener.Begin<uTweenScale>(go, duration);
			comp.from = from;
			comp.to = to;
			comp.duration = duration;
			comp.delay = delay;
			
			// A zero or negative duration applies the end scale at once and disables the
			// component.
			if (duration <= 0f)
			{
				comp.Sample(1f, true);
				comp.enabled = false;
			}
			return comp;
		}
	}
}
