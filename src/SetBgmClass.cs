/*
 * Root manager event whose menu and map BGM methods both return 0.
 */
using CoreSystem.RootManager;

[RootManagerEventAttribute]
public class SetBgmClass : RootManagerEvent
{
    public SetBgmClass()
    {
    }

    public int SetMenuBgm()
    {
        return 0;
    }

    public int SetMapBgm()
    {
        return 0;
    }
}
