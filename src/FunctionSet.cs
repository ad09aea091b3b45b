/// <summary>
/// Process-wide holder of the game-loop and game-start event objects. Instance stays null until
/// Initialize runs, and each Initialize call replaces it with fresh objects.
/// </summary>
public class FunctionSet
{
    public static FunctionSet Instance
    {
        get;
        private set;
    }

    public FunctionSets.GameLoopEvents gameloop { get; private set; }
    public FunctionSets.GameStartEvents gamestart { get; private set; }

    public FunctionSet()
    {
        gameloop = new FunctionSets.GameLoopEvents();
        gamestart = new FunctionSets.GameStartEvents();
	}

	/*
	 * 起動時に初期化させるためのスタティック関数
	 * 何なり次第これ呼んでおく
	 */
	public static void Initialize()
    {
        Instance = new FunctionSet();
    }
}
