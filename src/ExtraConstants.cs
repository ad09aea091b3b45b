/*
 * Declares no members besides an empty parameterless constructor.
 */
using UnityEngine;
using CoreSystem.RootManager;

public class ExtraConstants
{
	public ExtraConstants()
	{
	}
}
