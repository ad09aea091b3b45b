/*
 * Serializable control settings stored with user data: debug level, string-keyed screen defaults,
 * log control, a dialog queue, and a flag set marked obsolete. The constructor gives each of them
 * a non-null default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization;
using CoreSystem;

[DataContract]
public class UserControlDataSet
{
    [DataMember, Obsolete]
    public DataFlagSet Flg;

    [DataMember]
    public int debugLevel;

    [DataMember]
    public Dictionary<string, string> defaultScreenSet;

    [DataMember]
    public ActiveLogControl activeLogControl;

    [DataMember]
    public InformationCutinQueueDataQueue DialogQueue;

	public UserControlDataSet()
	{
        debugLevel = 0;
        Flg = new DataFlagSet();
        defaultScreenSet = new Dictionary<string, string>();
        activeLogControl = new ActiveLogControl();
        DialogQueue = new InformationCutinQueueDataQueue();
	}
}
