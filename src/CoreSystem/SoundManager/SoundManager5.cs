/*
 * Plays one looping BGM track through a single AudioSource, and short system sounds through a pool
 * of extra AudioSources that grows whenever every pooled source is busy. Volume fades run as a
 * coroutine on unscaled time, so they keep running when timeScale is 0. Each new play or stop
 * cancels the running fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CoreSystem.SoundManager
{
	/// <summary>
	/// サウンドマネージャー（BGMとシステム音）
	/// </summary>
	public class SoundManager5 : MonoBehaviour
	{
		public static SoundManager5 Instance { get; private set; }

		private AudioSource _bgm;
		private List<AudioSource> _system = new List<AudioSource>();

		/// <summary>
		/// 再生中のBGMの名前（止まっていれば空）
		/// </summary>
		public string playingBgm { get { return _bgm.isPlaying ? _bgmName : ""; } }
		private string _bgmName = "";

		void Awake()
		{
			Instance = this;
			_bgm = gameObject.AddComponent<AudioSource>();
			_bgm.loop = true;
		}

		/// <summary>
		/// BGMを再生（delay秒後にfadeIn秒でフェードイン）
		/// </summary>
		public void PlayBgm( AudioClip clip, string name, float fadeIn, float delay )
		{
			// Cancels a running fade first, so an earlier StopBgm cannot reach zero and stop the
			// new track.
			StopAllCoroutines();
			_bgmName = name;
			_bgm.clip = clip;
			// The track starts silent and the fade then raises it to full volume.
			_bgm.volume = 0f;
			_bgm.Play();
			StartCoroutine( FadeBgm( 1f, fadeIn, delay ) );
		}

		/// <summary>
		/// BGMをfade秒でフェードアウトして止める
		/// </summary>
		public void StopBgm( float fade )
		{
			StopAllCoroutines();
			StartCoroutine( FadeBgm( 0f, fade, 0f ) );
		}

		private IEnumerator FadeBgm( float volume, float time, float delay )
		{
			yield return new WaitForSecondsRealtime( delay );
			float from = _bgm.volume;
			// Interpolates linearly from the starting volume. Fading from 0 to 1 over 2 s gives
			// 0.25 at t = 0.5. When time is 0, the loop is skipped and the volume is set directly.
			for(float t = 0f; t < time; t += Time.unscaledDeltaTime) {
				_bgm.volume = from + (volume - from) * t / time;
				yield return null;
			}
			_bgm.volume = volume;
			// Only a fade down to zero stops the source.
			if(volume <= 0f) _bgm.Stop();
		}

		/// <summary>
		/// システム音を空いているソースで再生
		/// </summary>
		public void PlaySystem( AudioClip clip )
		{
			// The first idle source is reused, and a new one is added only when all are playing.
			var source = _system.Find( s => !s.isPlaying );
			if(source == null) {
				source = gameObject.AddComponent<AudioSource>();
				_system.Add( source );
			}
			source.clip = clip;
			source.Play();
		}

		/// <summary>
		/// BGM以外を全て止める
		/// </summary>
		public void StopAllwoBgm()
		{
			foreach(var s in _system) s.Stop();
		}
	}
}
