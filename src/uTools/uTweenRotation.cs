/*
 * Rotates a RectTransform by interpolating Euler angles from `from` to `to` and converting the
 * result to a local rotation. It uses the assigned target if there is one, and otherwise its own
 * RectTransform.
 */
using UnityEngine;
using DG.Tweening;

namespace uTools
{
	[AddComponentMenu("uTools/Tween/Tween Rotation(uTools)")]
	public class uTweenRotation : uTweener
	{
		public Vector3 from;
		public Vector3 to;

		private RectTransform mRectTransfrom;
		public RectTransform cacheRectTransfrom
		{
			get 
			{
				// The reference is recomputed on every access; it is not cached.
				if (target == null)
				{
						mRectTransfrom = GetComponent<RectTransform>();
				}
				else
				{
					mRectTransfrom = target;
				}
	
					return mRectTransfrom;
			}
		}	

		public RectTransform target;

		public Quaternion value
		{
			get { return cacheRectTransfrom.localRotation; }
			set { cacheRectTransfrom.localRotation = value; }
		}

		protected override void OnUpdate (float _factor, bool _isFinished) 
		{
			// Lerping angles rather than quaternions allows multi-turn spins, e.g. z going from 0
			// to 720 passes 360 at factor 0.5; Vector3.Lerp clamps the factor to between 0 and 1.
			value = Quaternion.Euler(Vector3.Lerp(from,to, _factor));
		}

		/// <summary>
		/// Start the tweening operation.
		/// </summary>

		public static uTweenRotation Begin (GameObject go, Vector3 from, Vector3 to, float duration = 1f, float delay = 0)
		{
			uTweenRotation comp = uTweener.Begin<uTweenRotation>(go, duration);
			comp.from = from;
			comp.to = to;
			comp.duration = duration;
			comp.delay = delay;
			
			// A zero or negative duration applies the end rotation at once and disables the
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
