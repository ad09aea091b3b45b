/*
 * User save data that holds the game data. Awake sets up the function set, Start replaces the game
 * data with a fresh object, and the load, restore, reset and game-start hooks pass on to the base
 * class. Save returns the save set's instance, or null before it exists.
 */
using CoreSystem;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

[DataContract]
public class UserDataSet : UserDataSetBase<UserDataSet>
{
	[DataMember] public DataSet.GameData gameData;

    public UserDataSet()
    {
    }

    public override void Awake()
    {
        FunctionSet.Initialize();
    }

    public override IEnumerator MoundAsset()
	{
		yield break;
	}

	public override void Start()
	{
        // Replaces any existing gameData with a fresh one.
        gameData = new DataSet.GameData();
    }

    public override void OnLoaded(bool load)
    {
        CDebug.Logx(CDEnum.DATASET,"ロード後に実行");
		base.OnLoaded(load);
    }

	public override void OnRestor()
    {
		base.OnRestor();
    }

    public override void OnDataReset()
    {
		base.OnDataReset();
	}

	public override void OnGameStart()
    {
		base.OnGameStart();
	}
	
	public static UserDataSet Save
    {
        get
        {
            // Null until the save set exists, so DataSetBase.gameD would throw if read before
            // then.
            if (GameDataSaveSet.Instance == null) return null;
            return GameDataSaveSet.Instance.userDataSet;
        }
    }
}
