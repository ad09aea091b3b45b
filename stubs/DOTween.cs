// Stand-in for DOTween (DG.Tweening): the fades and the anchored move the project calls, with
// SetEase, SetDelay, CompleteAll and KillAll. Tweens move their values over the frames of the
// stand-in engine. The real library ships only inside Unity; see README.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum Ease
	{
		Linear,
		OutQuart
	}

	public class Tweener
	{
		readonly UnityEngine.Object _target;
		readonly Func<float> _get;
		readonly Action<float> _set;
		readonly float _to, _duration;
		float _from, _delay, _elapsed;
		bool _started;
		Ease _ease = Ease.Linear;

		internal Tweener(UnityEngine.Object target, Func<float> get, Action<float> set, float to, float duration)
		{
			_target = target;
			_get = get;
			_set = set;
			_to = to;
			_duration = duration;
			DOTween.tweens.Add(this);
		}

		public Tweener SetEase(Ease ease) { _ease = ease; return this; }
		public Tweener SetDelay(float delay) { _delay = delay; return this; }

		/// <summary>Moves the value on; true once the tween has ended or its target is gone.</summary>
		internal bool Step(float dt)
		{
			if (!_target) return true;
			_elapsed += dt;
			if (_elapsed < _delay) return false;
			if (!_started) { _from = _get(); _started = true; }
			float t = _duration > 0 ? Mathf.Clamp01((_elapsed - _delay) / _duration) : 1f;
			if (_ease == Ease.OutQuart) t = 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t);
			_set(_from + (_to - _from) * t);
			return t >= 1f;
		}

		internal void Complete() { if (_target) _set(_to); }
	}

	public static class DOTween
	{
		internal static readonly List<Tweener> tweens = new List<Tweener>();

		public static int CompleteAll()
		{
			var all = tweens.ToList();
			tweens.Clear();
			foreach (var t in all) t.Complete();
			return all.Count;
		}

		public static int KillAll(bool complete = false)
		{
			return complete ? CompleteAll() : tweens.RemoveAll(t => true);
		}

		internal static void Step(float dt)
		{
			foreach (var t in tweens.ToList()) if (t.Step(dt)) tweens.Remove(t);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return new Tweener(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return new Tweener(target, () => target.alpha, a => target.alpha = a, endValue, duration);
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
		{
			return new Tweener(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);
		}
	}
}
