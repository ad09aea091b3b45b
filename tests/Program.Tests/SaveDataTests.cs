/*
 * Checks how GameDatas stores and restores its data: the system file, options in PlayerPrefs,
 * numbered user save slots, play time, kept copies, debug settings, version and append files, the
 * header's encrypted serials and the binary save helpers. World.Fresh gives a new persistent
 * folder, or reuses the one passed in, which acts as a restart against the same files; World.Datas
 * gives the GameDatas under test. Each test calls GameDatasInit or ProcessInit before it touches
 * options or slots, and files are checked under the save folder of that directory.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using CoreSystem;
using CoreSystem.AdvSystem;
using UnityEngine;
using Xunit;

public class SaveDataTests
{
	static AdvDataControlUser Adv => GameDataSaveSet.Instance.advDataControlUser;

	[Fact]
	public void SystemDataIsWrittenByTheFirstInitAndReadByTheNext()
	{
		string dir = World.Fresh();
		World.Datas().GameDatasInit();
		string file = Path.Combine(dir, "save", "systemdata.dat");
		Assert.True(File.Exists(file));
		// A readable file is replaced by hand with extra content; the next init must read it and
		// leave it unchanged, even the unknown kept field.
		File.WriteAllText(file, "{\"Flg\":{},\"kept\":1}");
		World.Fresh(dir);
		World.Datas().GameDatasInit();
		Assert.Equal("{\"Flg\":{},\"kept\":1}", File.ReadAllText(file));
	}

	[Fact]
	public void AnUnreadableOrEmptySystemDataFileIsWrittenAnew()
	{
		foreach (string text in new[] { "not json", "", "null" })
		{
			string dir = World.Fresh();
			Directory.CreateDirectory(Path.Combine(dir, "save"));
			File.WriteAllText(Path.Combine(dir, "save", "systemdata.dat"), text);
			World.Play(dir);
			Assert.StartsWith("{", File.ReadAllText(Path.Combine(dir, "save", "systemdata.dat")));
			Assert.NotNull(SystemDataSet.Save);
			Assert.Equal("Title", CoreSystem.RootManager.RootManager.Instance.GetCurrentNode().Name);
		}
	}

	[Fact]
	public void OptionsAreKeptInPlayerPrefsAcrossARestart()
	{
		string dir = World.Fresh();
		World.Datas().GameDatasInit();
		OptionSaveSet.Save.currentUserName = "kept";
		GameDatas.Instance.SaveOptionDatas();
		// Saving options stamps systemInfo2 with a version line and copies it into systemInfo.
		Assert.StartsWith("Version 2.7.0 ", OptionSaveSet.Save.systemInfo2);
		Assert.Equal(OptionSaveSet.Save.systemInfo2, OptionSaveSet.Save.systemInfo);
		Assert.True(PlayerPrefs.HasKey("GameSystemOptionDataSet"));
		// Fresh with the same folder acts as a restart; the option comes back from PlayerPrefs.
		World.Fresh(dir);
		World.Datas().GameDatasInit();
		Assert.Equal("kept", OptionSaveSet.Save.currentUserName);
	}

	[Fact]
	public void AMissingOrUnreadableOptionKeyGivesTheDefaults()
	{
		string dir = World.Fresh();
		World.Datas().GameDatasInit();
		Assert.Equal("", OptionSaveSet.Save.systemInfo);
		// Broken JSON under the option key is expected to give default options, not an error.
		PlayerPrefs.SetString("GameSystemOptionDataSet", "{broken");
		World.Fresh(dir);
		World.Datas().GameDatasInit();
		Assert.Equal("", OptionSaveSet.Save.systemInfo);
	}

	[Fact]
	public void UserSavesAreWrittenListedAndLoadedBack()
	{
		string dir = World.Fresh();
		var datas = World.Datas();
		datas.ProcessInit();
		Adv.indexNum = 7;
		// A user save writes userdata<slot>.dat and makes that slot the current user number.
		datas.SaveUserDatas(3, new byte[] { 1, 2, 3 });
		Assert.True(File.Exists(Path.Combine(dir, "save", "userdata3.dat")));
		Assert.Equal(3, OptionSaveSet.Save.currentUserNo);
		// SaveloadUserCheckAll fills savedataList by slot number; an unused slot stays null.
		datas.SaveloadUserCheckAll();
		Assert.Equal(new byte[] { 1, 2, 3 }, datas.savedataList[3].image);
		Assert.Null(datas.savedataList[4]);

		Adv.indexNum = 9;
		datas.LoadUserDatas(3);
		Assert.Equal(7, Adv.indexNum);
		// Loading an unused slot leaves the game data as it was.
		datas.LoadUserDatas(50);
		Assert.Equal(7, Adv.indexNum);
	}

	[Fact]
	public void AutoSlotsSaveWithoutTouchingTheCurrentUser()
	{
		World.Fresh();
		var datas = World.Datas();
		datas.ProcessInit();
		datas.SaveUserDatas(0, (byte[])null);
		datas.SaveUserDatas(101, (byte[])null);
		// Slots 0 and 101 are saved and loaded without changing currentUserNo, while slot 100
		// becomes current like an ordinary slot.
		Assert.Equal(0, OptionSaveSet.Save.currentUserNo);
		datas.LoadUserDatas(101);
		Assert.Equal(0, OptionSaveSet.Save.currentUserNo);
		datas.LoadUserDatas(0);
		Assert.Equal(0, OptionSaveSet.Save.currentUserNo);
		datas.SaveUserDatas(100, (byte[])null);
		Assert.Equal(100, OptionSaveSet.Save.currentUserNo);
	}

	[Fact]
	public void PlayerPrefsModeKeepsSavesInPlayerPrefs()
	{
		string dir = World.Fresh();
		var datas = World.Datas();
		datas.ProcessInit();
		// In PlayerPrefs mode the save goes under a key named like the file and no file is
		// written; listing reads it back from there.
		BinaryLoad.PlayerPrefsMode = true;
		datas.SaveUserDatas(5, new byte[] { 5 });
		Assert.True(PlayerPrefs.HasKey("userdata5.dat"));
		Assert.False(File.Exists(Path.Combine(dir, "save", "userdata5.dat")));
		datas.SaveloadUserCheckAll();
		Assert.Equal(new byte[] { 5 }, datas.savedataList[5].image);
	}

	[Fact]
	public void SaveCallsTakeTheirThumbnailFromResources()
	{
		World.Fresh();
		var datas = World.Datas();
		datas.ProcessInit();
		datas.SaveUserDatasCall(0);
		// Resources.Load here compares file names with only their last extension removed, so this
		// path finds a file named autosaveimage_0.jpg plus one further extension and gives its
		// bytes.
		Assert.Equal(Resources.Load<TextAsset>("thumsave/autosaveimage_0.jpg").bytes, datas.savedataList[0].image);
		datas.SaveUserDatasCallTexture2D(2, "test_thumb");
		// EncodeToJPG gives back the bytes the texture was loaded from, so the thumbnail equals
		// test_thumb.jpg as stored.
		Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "test_thumb.jpg")), datas.savedataList[2].image);
	}

	[Fact]
	public void ASaveRecordsThePlayTimeAndLoadingItRestoresIt()
	{
		World.Fresh();
		var datas = World.Datas();
		datas.ProcessInit();
		GameDatas.gamePlayTimes = 100;
		// 100 stored seconds plus 65 since the session started gives 165; 166 is allowed in case a
		// second passes or rounds up during the test.
		GameDatas.startPlayTimes = DateTime.Now.AddSeconds(-65);
		datas.SaveUserDatas(1, (byte[])null);
		datas.SaveloadUserCheckAll();
		Assert.InRange(((UserSavedataAttach)datas.savedataList[1].datas).playTime, 165, 166);
		GameDatas.gamePlayTimes = 0;
		datas.LoadUserDatas(1);
		// Loading restores the recorded play time into gamePlayTimes.
		Assert.InRange(GameDatas.gamePlayTimes, 165, 166);
	}

	[Fact]
	public void KeptDataComesBackAndFlagsCanBeCleared()
	{
		World.Fresh();
		var datas = World.Datas();
		datas.ProcessInit();
		Adv.indexNum = 4;
		datas.saveUserDatasStor();
		Adv.indexNum = 8;
		// loadUserDatasRestor brings back the copy made by saveUserDatasStor.
		datas.loadUserDatasRestor();
		Assert.Equal(4, Adv.indexNum);
		var flags = GameDataSaveSet.Instance.userControlDataSet.Flg;
		datas.ProcessClearUserFlag();
		// Clearing flags replaces the Flg object rather than emptying it.
		Assert.NotSame(flags, GameDataSaveSet.Instance.userControlDataSet.Flg);
	}

	[Fact]
	public void DebugSettingsAreKeptAcrossARestart()
	{
		string dir = World.Fresh();
		Assert.Equal(0, GameDatas.debugLevel);
		GameDatas.debugLevel = 2;
		// SetDebugSwitch sets one switch and SetDebugSwitchReverse flips one, so 5 goes from off
		// to on here and 3 goes back off below.
		GameDatas.SetDebugSwitch(3, true);
		GameDatas.SetDebugSwitchReverse(5);
		// Level and switches are expected to survive a restart against the same folder, with 24
		// switches in all.
		World.Fresh(dir);
		Assert.Equal(2, GameDatas.debugLevel);
		Assert.Equal(24, GameDatas.debugSwitch.Length);
		Assert.Equal(new[] { 3, 5 }, Array.FindAll(new[] { 0, 1, 2, 3, 4, 5, 6, 23 }, i => GameDatas.debugSwitch[i]));
		GameDatas.SetDebugSwitchReverse(3);
		Assert.False(GameDatas.debugSwitch[3]);
	}

	[Fact]
	public void VersionsAndAppendFilesAreRead()
	{
		string dir = World.Fresh();
		// Pointing dataPath at the test folder also moves streamingAssetsPath, which is derived
		// from it.
		Application.dataPath = dir;
		Directory.CreateDirectory(Path.Combine(dir, "StreamingAssets"));
		Directory.CreateDirectory(Path.Combine(dir, "dlc"));
		File.WriteAllText(Path.Combine(dir, "StreamingAssets", "version.txt"), "2.0");
		File.WriteAllText(Path.Combine(dir, "dlc", "dlc_append.txt"), "version:1.1\n\nname:dlc\n");
		File.WriteAllText(Path.Combine(dir, "other_append.txt"), "version:1.2\n");
		File.WriteAllText(Path.Combine(dir, "notes.txt"), "version:9\n");
		var datas = World.Datas();
		Assert.Equal(ConsolePlayer.Version, datas.gameVersion);
		// Version files are read from StreamingAssets; a missing one gives an empty string.
		Assert.Equal("2.0", datas.LoadVersionFile("version.txt"));
		Assert.Equal("", datas.LoadVersionFile("missing.txt"));
		// Files whose names end in _append.txt, in the data folder and its subfolders, are read as
		// key:value lines with blank lines skipped; notes.txt is not read.
		datas.appendDatas = datas.LoadAppendFile();
		// Values of one key are gathered across files in no fixed order, so they are sorted before
		// comparing.
		Assert.Equal(new[] { "1.1", "1.2" }, datas.GetAppendToken("version").OrderBy(s => s));
		Assert.Equal(new[] { "dlc" }, datas.GetAppendToken("name"));
		// isPatch is false until patchVersion is set.
		Assert.False(datas.isPatch());
		datas.patchVersion = "p1";
		Assert.True(datas.isPatch());
	}

	[Fact]
	public void TheHeaderKeepsItsSerialsEncryptedByProductName()
	{
		var header = new GameDataSaveSetHeader { productName = "Game", image = new byte[] { 9 }, attache = new UserSavedataAttach { playTime = 5 } };
		// The serial and code are stored encrypted with a key tied to productName; reading them
		// back under the same name gives the text.
		header.SetGameSeriale("SERIAL-1");
		header.SetEqCode("EQ-2");
		Assert.Equal("SERIAL-1", header.GetGameSeriale());
		Assert.Equal("EQ-2", header.GetEqCode());
		Assert.NotEqual(Encoding.UTF8.GetBytes("SERIAL-1"), header.gameSeriale);
		var other = new GameDataSaveSetHeader { productName = "Other", gameSeriale = header.gameSeriale };
		string read = null;
		// Under another product name decryption either throws CryptographicException or gives
		// other text; both count as unreadable.
		try { read = other.GetGameSeriale(); } catch (CryptographicException) { }
		Assert.NotEqual("SERIAL-1", read);

		// The copy constructor keeps the encrypted serial, makes a new image array with the same
		// bytes and keeps the attachment's play time; a header without a serial copies to null.
		var copy = new GameDataSaveSetHeader(header);
		Assert.Equal("SERIAL-1", copy.GetGameSeriale());
		Assert.Equal(header.image, copy.image);
		Assert.NotSame(header.image, copy.image);
		Assert.Equal(5, copy.attache.playTime);
		Assert.Null(new GameDataSaveSetHeader(new GameDataSaveSetHeader()).gameSeriale);
	}

	[Fact]
	public void BinaryFilesAndResourcesGiveBackTheObject()
	{
		string dir = World.Fresh();
		var io = new AdvDataSaveLoad();
		io.SaveToBinaryFile(new UserSavedataAttach { playTime = 42 }, Path.Combine(dir, "attach.bin"));
		Assert.Equal(42, ((UserSavedataAttach)io.LoadFromBinaryFile(Path.Combine(dir, "attach.bin"))).playTime);
		io.SaveToBinaryFile(new Version(1, 2), Path.Combine(dir, "version.bin"));
		// Loading a file that holds a System.Version is expected to throw SerializationException,
		// while a UserSavedataAttach loads back.
		Assert.Throws<SerializationException>(() => io.LoadFromBinaryFile(Path.Combine(dir, "version.bin")));
		// Written under the Resources folder, the file is then loaded by its name without
		// extension.
		io.SaveToBinaryFile(new UserSavedataAttach { playTime = 43 }, Path.Combine(AppContext.BaseDirectory, "Resources", "attach_test.bytes"));
		Assert.Equal(43, ((UserSavedataAttach)io.LoadFromBinaryResources("attach_test")).playTime);
	}

	[Fact]
	public void UserDataHooksCloningAndGameDatasData()
	{
		World.Fresh();
		Assert.Null(UserDataSet.Save);
		var user = new UserDataSet();
		user.Start();
		var gameData = user.gameData;
		// Each Start call replaces gameData with a new object, and each Awake call replaces
		// FunctionSet.Instance.
		user.Start();
		Assert.NotSame(gameData, user.gameData);
		user.Awake();
		var functions = FunctionSet.Instance;
		user.Awake();
		Assert.NotSame(functions, FunctionSet.Instance);

		var datas = World.Datas();
		// After World.Datas the static UserDataSet.Save points at the set inside GameDataSaveSet.
		Assert.Same(GameDataSaveSet.Instance.userDataSet, UserDataSet.Save);
		var clone = GameDatas.CloneObject(new UserSavedataAttach { playTime = 9 });
		Assert.Equal(9, clone.playTime);
		// CheckSaveUnique accepts only the running product name.
		Assert.True(datas.CheckSaveUnique(ConsolePlayer.ProductName));
		Assert.False(datas.CheckSaveUnique("Other"));

		var data = new GameDatasData<OptionDataSet> { saves = new OptionDataSet { currentUserNo = 7 } };
		// SaveData writes to a named file and SaveDataPf to a PlayerPrefs key; each load brings
		// back the saved option.
		data.SaveData("option.dat");
		data.SaveDataPf("option", false);
		data.saves = null;
		data.LoadData("option.dat");
		Assert.Equal(7, data.saves.currentUserNo);
		data.saves = null;
		data.LoadDataPf("option");
		Assert.Equal(7, data.saves.currentUserNo);
	}
}
