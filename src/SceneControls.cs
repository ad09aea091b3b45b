/// <summary>
/// ムービーシーン（ルートマネージャーが再生するムービーを渡す）
/// </summary>
public class MoviePlayControl
{
	/// <summary>
	/// Static, so the value outlives any single scene and stays until it is assigned again.
	/// </summary>
	public static string movieName = "";
}

/// <summary>
/// スプラッシュシーン（ルートマネージャーが画像、表示時間、音を渡す）
/// </summary>
public class SplashSceneControl
{
	public static string imageFile = "";
	/// <summary>
	/// Starts at 0 until assigned.
	/// </summary>
	public static float duration;
	public static string soundFile = "";
}

namespace ExtraScene
{
	public enum ExtraMode
	{
		ALL,
		H,
		ETC
	}

	/// <summary>
	/// おまけシーン
	/// </summary>
	public class ExtraControl
	{
		public static ExtraMode Extramode = ExtraMode.ALL;

		/// <summary>
		/// Puts the mode back to ALL, its starting value.
		/// </summary>
		public static void ResetScene()
		{
			Extramode = ExtraMode.ALL;
		}
	}
}
