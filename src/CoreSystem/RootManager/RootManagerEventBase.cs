/*
 * Supplies the route callbacks. DefaultNodeEventClass reacts to a node's post event and to its
 * tags, and its tag handlers return 1, 0 or the inherited _return value, with recollection mode
 * and the extra-scene mode deciding where to jump. SCENETYPE names the integer scene kinds.
 * DefaultRootClass holds starter methods, each tagged with a RootManagerSceneType attribute that
 * pairs a scene-type number, a name and a Unity scene. These starters copy the node name or option
 * strings into the ADV control data, or into the movie or splash settings.
 */
using System.Collections.Generic;
using System.Globalization;
using System;
using UnityEngine;
using CoreSystem.AdvSystem;
using ExtraScene;
using TMPro;
using UnityEngine.UI;

namespace CoreSystem.RootManager
{
	public class DefaultNodeEventClass : RootManagerEvent
	{
		public DefaultNodeEventClass() : base()
		{
		}
		public override void ParameterSetter(Dictionary<string, object> pam)
		{
			base.ParameterSetter(pam);
		}
		public override void ParameterGetter(string name, object value)
		{
			base.ParameterGetter(name, value);
		}
		public override int OnNodeInitEvent()
		{
			return -1;
		}

		public override int OnNodePreEvent()
		{
			return -1;
		}

		public override int OnNodePostEvent()
		{
			CDebug.Logx("DefaultNodeEventClass.OnNodePostEvent");
			RootManagerDataNode node = RootManager.Instance.GetCurrentNode();
			// EndAdv is reached only by nodes whose nodeModeType is 0 and whose sceneType equals
			// SCENETYPE.AdvName (1). For example, a node with sceneType 2 (Adv) returns without
			// calling it.
			if (node.nodeModeType == 0)
			{
				if (node.sceneType == SCENETYPE.AdvName)
				{
					EndAdv(node.Name);
				}
			}
			return -1;
		}
		public override int OnTagEventPre()
		{
			// Tags are matched by IsTags using keys ending in ';'. For "skipRMode;" the result is
			// 1 only while recollection mode is on; every other case returns 0.
			if (IsTags(_tag, "skipRMode;"))
			{
				if (GameDataSaveSet.Instance.advDataControlUser.RecollectionMode == true)
				{
					return 1;
				}
				else
				{
					return 0;
				}
			}
			return 0;
		}
		public override int OnTagEventPost()
		{
			// In recollection mode the end tag depends on the extra mode: ALL and H react to
			// "EoS;", while ETC reacts to "EoE;". On a match, SetGoNode is called with "Special"
			// and "rootnode", and 1 is returned.
			if (GameDataSaveSet.Instance.advDataControlUser.RecollectionMode == true)
			{
				if (ExtraControl.Extramode == ExtraMode.ALL)
				{
					if (IsTags(_tag, "EoS;"))
					{
						SetGoNode("Special", "rootnode");
						return 1;
					}
				}
				else if (ExtraControl.Extramode == ExtraMode.H)
				{
					if (IsTags(_tag, "EoS;"))
					{
						SetGoNode("Special", "rootnode");
						return 1;
					}
				}
				else if (ExtraControl.Extramode == ExtraMode.ETC)
				{
					if (IsTags(_tag, "EoE;"))
					{
						SetGoNode("Special", "rootnode");
						return 1;
					}
				}
			}
			// These checks run after the recollection branch, so a matching end tag there returns
			// first. "startJump;" returns 1 without setting any target, while "returnEnd;" targets
			// the guid that RootManager maps from the name "SubEnd".
			if (IsTags(_tag, "startJump;"))
			{
				return 1;
			}
			if (IsTags(this._tag, "returnEnd;"))
			{
				SetGoNodeGuid(RootManager.GetNameToGuid("SubEnd"));
				return 1;
			}
			return this._return;
		}
		public int OnBgmOverride()
		{
			return 0;
		}
		public int ChkRMode()
		{
            Debug.Log("ChkRMode");
            if (GameDataSaveSet.Instance.advDataControlUser.RecollectionMode == true)
			{
				// over is set to "isRMode" only while recollection mode is on; otherwise it is
				// left as it was.
				_savenode.over = "isRMode";
			}
			return 0;
		}
		public int ChkRoute()
		{
			if (GameDataSaveSet.Instance.advDataControlUser.RecollectionMode == true)
			{

			}
			return 0;
		}
		public void SetGameOver()
		{
			// This writes into slot 0 of the four-entry overflag array that the RootManagerSaveSet
			// constructor creates.
			_savenode.overflag[0] = "gameover";
		}
		public void SetNormal()
		{

		}
		public void EndAdv(string nodeName)
		{
			CDebug.Logx("DefaultNodeEventClass.EndAdv");
			// In recollection mode the method returns before the completion log line.
			if (GameDataSaveSet.Instance.advDataControlUser.RecollectionMode == true)
			{
				return;
			}
			CDebug.Logx("DefaultNodeEventClass.complete EndAdv:{0}".Params(nodeName));
		}
    }
	/// <summary>
	/// シーンタイプの分類
	/// </summary>
	public static class SCENETYPE
	{
		/// <summary>
		/// These are static readonly rather than const, so they cannot appear in attribute
		/// arguments or case labels, and the starter attributes below repeat the same numbers as
		/// literals for Title, Adv, AdvName, AdvNameReset, AdvMode, Movie and Splash.
		/// </summary>
		public static readonly int
			none = 0,
			Title = 3,
			Adv = 2,
			AdvName = 1,
			AdvNameReset = 9,
			AdvMode = 7,
			Movie = 4,
			Splash = 5,
			Bonus = 6,
			Mission = 10,
			SLG = 11,
			Battle = 12,
			RPG = 13,
			Town = 14,
			MissionResult = 15;
	}
	public class DefaultRootClass : RootManagerEventBase
	{
		public DefaultRootClass() : base()
		{
		}
		public int Setinitialize()
		{
			Debug.Log("Setinitialize= " + _savenode.currentNode.guid);
			return 0;
		}
		public int OnNodePreEvent()
		{
			// Lock release is skipped while the scene name to load contains AdvViews or MoviePlay,
			// or while the node name contains SubStart, SubEnd or MissionClear. Contains matches
			// substrings, so a node named "SubStart2" also skips the release.
			if (
				!_savenode.loadSceneName.Contains("AdvViews") &&
				!_savenode.loadSceneName.Contains("MoviePlay") &&
				!_savenode.NodeName.Contains("SubStart") &&
				!_savenode.NodeName.Contains("SubEnd") &&
				!_savenode.NodeName.Contains("MissionClear")
				)
            {
				GameDataSaveSet.Instance.advDataControlUser.SetLockRelease();
			}
			Debug.Log("OnNodePreEvent= " + _savenode.currentNode.guid);
			return 0;
		}
		[RootManagerSceneType(3, "Title", "TitleScene")]
		public int SetTitleStarter()
		{
			// _option[0] replaces the scene to load only when it is non-empty. An empty array
			// leaves loadSceneName unchanged.
			if (_option.Length != 0 && _option[0] != "")
			{
				Debug.Log("_savenode.currentNode.file= " + _savenode.currentNode.file);
				Debug.Log("_savenode.loadSceneName= " + _savenode.loadSceneName);
				Debug.Log("_option[0]= " + _option[0]);
				_savenode.loadSceneName = _option[0];
			}
			return 0;
		}

		[RootManagerSceneType(2, "Adv", "AdvViews")]
		public int SetAvgStarter()
		{
			AdvDataControlUser controlData = GameDataSaveSet.Instance.advDataControlUser;
			controlData.advMode = AdvMode.normal;
			controlData.LockSaveLoad = false;
			controlData.LockSkip = false;
			controlData.LockJump= false;
			Debug.Log("controlData.jumpfile= " + controlData.jumpfile);
			Debug.Log("controlData.jumplabel= " + controlData.jumplabel);
			// Option 0 sets the script file and option 1 sets the jump label, and empty entries
			// keep the current values. For example, ["ch1", ""] sets filename to ch1 and leaves
			// jumplabel alone. isLoaded is copied and indexNum is reset only when options exist,
			// and the reset happens only when the game did not come from a load.
			if (_option != null && _option.Length != 0)
			{
				if (!string.IsNullOrEmpty(_option[0]))
				{
					controlData.filename = _option[0];
				}

				if (_option.Length > 1)
				{
					if (!string.IsNullOrEmpty(_option[1]))
					{
						controlData.jumplabel = _option[1];
					}
				}
				GameDataSaveSet.Instance.advDataControlUser.isLoaded = GameDatas.isLoaded;
				if (!GameDatas.isLoaded)
				{
					controlData.indexNum = 0;
				}
			}
			return 0;
		}

		[RootManagerSceneType(1, "AdvName", "AdvViews")]
		public int SetAvgStarterName()
		{
			AdvDataControlUser controlData = GameDataSaveSet.Instance.advDataControlUser;
			controlData.advMode = AdvMode.normal;
			controlData.LockSaveLoad = false;
			controlData.LockSkip = false;
			controlData.LockJump = false;
			// Unlike Adv, the script file here is the node's Name rather than an option, and
			// isLoaded is copied every time.
			controlData.filename = _node.Name;
			controlData.isLoaded = GameDatas.isLoaded;
			if (!GameDatas.isLoaded)
			{
				controlData.indexNum = 0;
			}
			return 0;
		}

		[RootManagerSceneType(9, "AdvNameReset", "AdvViews")]
		public int SetAvgStarterNameReset()
		{
			AdvDataControlUser controlData = GameDataSaveSet.Instance.advDataControlUser;
			controlData.SetLockRelease();
			controlData.advMode = AdvMode.normal;
			controlData.LockSaveLoad = false;
			controlData.LockSkip = false;
			// This matches AdvName except that SetLockRelease runs first and jumping is left
			// locked.
			controlData.LockJump = true;
			controlData.filename = _node.Name;
			controlData.isLoaded = GameDatas.isLoaded;
			if (!GameDatas.isLoaded)
			{
				controlData.indexNum = 0;
			}
			return 0;
		}

		[RootManagerSceneType(7, "AdvMode", "AdvViews")]
		public int SetAvgStarterMode()
		{
			AdvDataControlUser controlData = GameDataSaveSet.Instance.advDataControlUser;
			// Lock flags stay as SetLockRelease leaves them, without the explicit overrides the
			// other ADV starters apply.
			controlData.SetLockRelease();
			controlData.advMode = AdvMode.normal;
			controlData.filename = _node.Name;
			Debug.Log("controlData.jumpfile= " + controlData.jumpfile);
			Debug.Log("controlData.jumplabel= " + controlData.jumplabel);
			controlData.isLoaded = GameDatas.isLoaded;
			if (!GameDatas.isLoaded)
			{
				controlData.indexNum = 0;
			}
			return 0;
		}

		[RootManagerSceneType(6, "Special", "ExtraScene")]
		public int OnSpecialStarter()
		{
			return 0;
		}

		[RootManagerSceneType(4, "Movie", "MoviePlay")]
		public int SetMovieStarter()
		{
			if (_option.Length != 0 && _option[0] != "")
			{
				MoviePlayControl.movieName = _option[0];
			}
			if (GameDataSaveSet.Instance.advDataControlUser.LockJumpButton)
			{
				return 1;
			}
			return 0;
		}

		[RootManagerSceneType(5, "Splash", "SplashScene")]
		public int SetSplashSceneStarter()
		{
			// The image and the duration are set only together, when the first two options are
			// both non-empty. Duration is parsed with the invariant culture, so "1.5" reads as one
			// and a half in any locale, and a non-numeric value throws FormatException. The sound
			// option is applied on its own.
			if (_option.Length > 1 && _option[0] != "" && _option[1] != "")
			{
				SplashSceneControl.imageFile = _option[0];
				SplashSceneControl.duration = float.Parse(_option[1], CultureInfo.InvariantCulture);
			}
			if (_option.Length > 2)
			{
				if (_option[2] != "")
				{
					SplashSceneControl.soundFile = _option[2];
				}
			}
			return 0;
		}
	}
}
