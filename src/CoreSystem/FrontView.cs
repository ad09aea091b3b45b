/*
 * Fades the full-screen cover's CanvasGroup alpha with DOTween, to 0 to show the screen and to 1
 * to hide it. Each call returns a coroutine started on the given behaviour that ends after delay
 * plus time seconds of real time, so callers can yield on it to wait for the fade.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace CoreSystem
{
	/// <summary>
	/// 全画面フェード（CoreSystem/FrontCanvas）
	/// </summary>
	public class FrontView : MonoBehaviour
	{
		/// <summary>
		/// 画面を表示する（幕を透明にする）
		/// </summary>
		public Coroutine OpenMotion( float time, MonoBehaviour mb )
		{
			return OpenMotion( time, 0f, mb );
		}

		public Coroutine OpenMotion( float time, float delay, MonoBehaviour mb )
		{
			// The waiting coroutine belongs to mb, so it stops if mb is disabled or destroyed; the
			// tween itself is started separately from it.
			return mb.StartCoroutine( Fade( 0f, time, delay ) );
		}

		/// <summary>
		/// 画面を隠す（幕を不透明にする）
		/// </summary>
		public Coroutine CloseMotion( float time, MonoBehaviour mb )
		{
			return CloseMotion( time, 0f, mb );
		}

		public Coroutine CloseMotion( float time, float delay, MonoBehaviour mb )
		{
			return mb.StartCoroutine( Fade( 1f, time, delay ) );
		}

		private IEnumerator Fade( float alpha, float time, float delay )
		{
			// Needs a CanvasGroup on this same object.
			GetComponent<CanvasGroup>().DOFade( alpha, time ).SetDelay( delay ).SetEase( Ease.Linear );
			// Waits in real time, e.g. time 0.5 and delay 0.2 give 0.7 seconds.
			yield return new WaitForSecondsRealtime( delay + time );
		}
	}

	/// <summary>
	/// 情報カットイン
	/// </summary>
	public static class InformationCutinControl
	{
		/// <summary>
		/// ユーザーデータのダイアログキューを空にする
		/// </summary>
		public static void ClearQueue()
		{
			// Needs GameDataSaveSet.Initialize to have run, since it goes through Instance.
			GameDataSaveSet.Instance.userControlDataSet.DialogQueue.Clear();
		}
	}
}
