/*
 * Tweens a RectTransform's anchored position in a straight line from `from` to `to`. The uTweener
 * base drives the tween by calling OnUpdate with a progress factor. Begin adds or fetches the
 * component and configures it.
 */
using UnityEngine;


namespace uTools
{
	[AddComponentMenu("uTools/Tween/Tween Position Anc(uTools)")]
	public class uTweenPositionAnc : uTweener
	{
		public Vector3 from;
		public Vector3 to;
		
		/// <summary>
		/// Resolved lazily on first access and then reused.
		/// </summary>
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

		public Vector3 value
		{
			// anchoredPosition is two-dimensional, so the getter returns z as 0 and the setter
			// drops any z value.
			get { return cachedRectTransform.anchoredPosition; }
			set { cachedRectTransform.anchoredPosition = value; }
		}

		/// <summary>
		/// Example: from (0,0,0) to (100,50,0) at factor 0.25 gives (25,12.5,0).
		/// </summary>
		protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }

		/// <summary>
		/// Start the tweening operation.
		/// </summary>
		public static uTweenPositionAnc Begin (GameObject go, Vector3 from, Vector3 to, float duration = 1f, float delay = 0)
		{
			uTweenPositionAnc comp = uTweener.Begin<uTweenPositionAnc>(go, duration);
			comp.from = from;
			comp.to = to;
			comp.duration = duration;
			comp.delay = delay;
			
			// A zero or negative duration jumps straight to `to` and disables the component, so no
			// frames are animated.
			if (duration <= 0f)
			{
				comp.Sample(1f, true);
				comp.enabled = false;
			}
			return comp;
		}

		[ContextMenu("Set 'From' to current value")]
		public override void SetStartToCurrentValue () { from = value; }

		[ContextMenu("Set 'To' to current value")]
		public override void SetEndToCurrentValue () { to = value; }

		[ContextMenu("Assume value of 'From'")]
		public override void SetCurrentValueToStart () { value = from; }

		[ContextMenu("Assume value of 'To'")]
		public override void SetCurrentValueToEnd () { value = to; }
	}
}
