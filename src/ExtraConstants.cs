using UnityEngine;
using CoreSystem.ItemSystem;
using CoreSystem.ArchivementSystem;
using CoreSystem.PartyMember;
using CoreSystem.RootManager;

public class ExtraConstants
{
	public ExtraConstants()
	{
	}
}
