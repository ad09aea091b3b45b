using System;
using System.IO;
using System.Reflection;
using CoreSystem;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Test helper: a fresh, empty world on a new data folder.</summary>
public static class World
{
	/// <summary>Empties the world and the game's statics; a restart when dir is an earlier folder.</summary>
	public static string Fresh(string dir = null)
	{
		dir = dir ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		var instance = typeof(GameDatas).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
		// A dropped GameDatas would null the static instance from its finalizer at some later time.
		if (instance.GetValue(null) != null) GC.SuppressFinalize(instance.GetValue(null));
		instance.SetValue(null, null);
		typeof(GameDataSaveSet).GetProperty("Instance").SetValue(null, null);
		GameDatas.isLoaded = false;
		BinaryLoad.PlayerPrefsMode = false;
		EngineHost.Reset(ConsolePlayer.ProductName, ConsolePlayer.Version, dir);
		return dir;
	}

	/// <summary>Starts the player on a data folder, as its start command does; gives the screen.</summary>
	public static string Play(string dir = null)
	{
		return ConsolePlayer.Start(Fresh(dir));
	}

	/// <summary>GameDatas as the route manager makes it, without the rest of the game.</summary>
	public static GameDatas Datas()
	{
		GameDataSaveSet.Initialize();
		return GameDatas.GetInstance(new GameDatasData<SystemDataSet> { saves = new SystemDataSet() }, GameDataSaveSet.Instance);
	}

	/// <summary>Sets a field as Unity's inspector would, private ones too.</summary>
	public static void Set(object target, string field, object value)
	{
		for (var t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) { f.SetValue(target, value); return; }
		}
		throw new ArgumentException(field);
	}

	public static T Get<T>(object target, string field)
	{
		for (var t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) return (T)f.GetValue(target);
		}
		throw new ArgumentException(field);
	}
}
