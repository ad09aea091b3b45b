/// <summary>
/// Empty singleton; Instance stays null until Initialize runs, and every call replaces it.
/// </summary>
public class JunctionSet
{
    public static JunctionSet Instance
    {
        get;
        private set;
    }

	public JunctionSet()
	{
	}

    /*
	 * 起動時に初期化させるためのスタティック関数
	 * 何なり次第これ呼んでおく
	 */
    public static void Initialize()
    {
        Instance = new JunctionSet();
    }
}
