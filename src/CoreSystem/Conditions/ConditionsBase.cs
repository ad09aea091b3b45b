/*
 * Abstract base for condition checks. Its protected properties read the save data and flag sets
 * from global singletons on each access, so subclasses see whatever instances are current at that
 * moment.
 */
using CoreSystem.AdvSystem;
using CoreSystem.RootManager;

namespace CoreSystem.Conditions
{
	public abstract class ConditionsBase
	{
		protected UserDataSet _userData
		{
			get { return UserDataSet.Save; }
		}
		protected SystemDataSet _systemData
		{
			get { return SystemDataSet.Save; }
		}
		protected DataFlagSet _Flg
		{
			get { return GameDataSaveSet.Instance.userControlDataSet.Flg; }
		}
		protected DataFlagSet _sFlg
		{
			get { return SystemDataSet.Save.Flg; }
		}

		public ConditionsBase()
		{

		}
		/// <summary>
		/// 条件判定
		/// id…イベントタグに含まれる refernceIDを数値にしたもの
		/// </summary>
		public abstract bool GetConditions(object id);
	}
}
