/// <summary>
/// Save-information hook that fetches the current user save data and does nothing with it.
/// </summary>
public class SaveInfomation : ISaveInfomationBase
{
    public void SetSaveInfomationData(UserSavedataAttach at, bool pt)
    {
		UserDataSet uds = UserDataSet.Save;
    }
}
