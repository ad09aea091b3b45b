/*
 * Base for monitor assets: an enabled flag plus an update hook that subclasses implement.
 */
using UnityEngine;

public abstract class DummyMonitorSetBase : ScriptableObject
{
    public bool Enabled;
    public abstract void UpdateCallBack();
}
