/*
 * Gives derived data classes shortcuts to the current user save and its game data, both kept out
 * of serialization.
 */
using UnityEngine;
using System.Runtime.Serialization;

[DataContract]
public abstract class DataSetBase
{
	[IgnoreDataMember] protected UserDataSet userData => UserDataSet.Save;
	[IgnoreDataMember] protected DataSet.GameData gameD => userData.gameData;
}
