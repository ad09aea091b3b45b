/*
 * Asset-menu ScriptableObject with inspector-editable resource, difficulty, mission and map
 * values. Its callbacks set RootManager.isStart.
 */
using UnityEngine;
using CoreSystem.RootManager;

[CreateAssetMenu(menuName = "Dummys/Create DummyDataSet2")]
public class DummyDataSet2 : DummyDataSetBase
{
    public override void LoadCallBack()
    {
        // Load forces the start flag on; if StartCallBack runs afterwards, IsRoot replaces that
        // value.
        RootManager.isStart = true;
    }

    public override void AwakeCallBack()
    {
    }

    public override void StartCallBack()
    {
        Debug.Log("[SYS] DummyDataSet2.Setting...".Red());
        RootManager.isStart = IsRoot;
    }

    [Space(15)]
    public int Food = 999990;
    public int Magic = 999991;
    public int Material = 999992;
    public int Gold = 999993;

    [Space(15)]
    public int Difficulty = 0;
    public int Difficulty2 = 0;

    [Space(15)]
    public bool IsRoot = false;
    public bool MissionEnable = false;
    public string Mission;
    public string Maps0;
    public string Maps1;
    public string Mapdata;
    public int MapdatasIndex = 0;
    public bool Events = false;

}
