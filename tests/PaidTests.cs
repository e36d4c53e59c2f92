// The paid-player reward and the share-energy screens, through the start's scene.
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MenuTests;

/// <summary>
/// Each test reaches the main menu through MenuTests.Menu and then restarts on the same folder to
/// see what the next launch does with the save.
/// </summary>
public class PaidTests
{
	/// <summary>
	/// The character id that the paid-player gift hands out.
	/// </summary>
	static string Origin { get { return GlobalFunctions.ConvertCharacterTypeToCharacterID(CharacterType.SKATEBOARD_ORIGIN); } }

	// The game counts as bought when a save exists from before the free version recorded IsPaidPlayer: the save a
	// paid install left. A new install is not paid. The only way in is that save, written here by the test.
	static void SaveFromThePaidVersion()
	{
		// Reads data.xml from the save folder. The IsPaidPlayer element must be present, because
		// RemoveChild fails on the null that SelectSingleNode returns when it is missing.
		string path = GlobalFunctions.GetFilePath("data.xml");
		XmlDocument doc = GlobalFunctions.CheckFile("data.xml");
		XmlElement root = GlobalFunctions.DecryptFile(doc);
		root.RemoveChild(root.SelectSingleNode("IsPaidPlayer"));
		doc.Save(path);
	}

	[Fact]
	public void APlayerWhoPaidForTheGameGetsTheGiftOnceAndANewPlayerNothing()
	{
		string folder = Menu();
		Assert.False(Data.GetIsPaidPlayer());
		Assert.Equal(0, Store.GetBalance(Origin));
		Assert.DoesNotContain("[PaidPlayerRewardScreen]", Device.Screen());

		string icosa = Currency(CurrenciesType.ICOSA), tokens = GlobalFunctions.ConvertItemTypeToItemID(ItemType.REINCARNATETOKEN);
		int coins = Store.GetBalance(icosa), reincarnate = Store.GetBalance(tokens);
		// The game is quit before the save is edited, so the next Start loads the edited file.
		Boot.Background();
		SaveFromThePaidVersion();
		Boot.Start(folder);
		Assert.True(Data.GetIsPaidPlayer());
		Assert.Contains("[PaidPlayerRewardScreen]", Device.Screen());
		Assert.Contains("m_title: Thank you!", Device.Screen());
		Assert.Equal(1, Store.GetBalance(Origin));
		// The gift is the origin character, 2000 ICOSA crystals and 8 reincarnate tokens on top of
		// the balances read before.
		Assert.Equal(coins + 2000, Store.GetBalance(icosa));
		Assert.Equal(reincarnate + 8, Store.GetBalance(tokens));
		Click("PaidPlayerRewardScreen.OnBackButton");
		Assert.DoesNotContain("[PaidPlayerRewardScreen]", Device.Screen());

		// A third launch still counts the player as paid, but gives no second gift: the ICOSA
		// balance stays at its first value plus 2000.
		Boot.Background();
		Boot.Start(folder);
		Assert.True(Data.GetIsPaidPlayer());
		Assert.DoesNotContain("[PaidPlayerRewardScreen]", Device.Screen());
		Assert.Equal(coins + 2000, Store.GetBalance(icosa));
	}

	[Fact]
	public void HonoringGiftsWithNobodyLoggedInListsNoneAndGivesNothing()
	{
		Menu();
		int lifeForce = Data.GetLifeCurrency();
		bool missionCompleted = false;
		// This handler stays on the static event only until the next Boot.Start, which clears the
		// game's static delegate fields.
		EventServer.MissionCompletedEvent += () => missionCompleted = true;
		Click("LifeForceButton.OnClick", "HonorLifeForceRequest");
		string screen = Device.Screen();
		Assert.Contains("m_titleText: Accept life force", screen);
		Assert.Empty(Object.FindObjectsOfType<FriendManager>());
		Button submit = (Button)SceneBuilder.Get(ShareEnergyScreen.GetInstance(), "m_button");
		// With nobody signed in there are no friends listed, so the submit button cannot be
		// pressed and Device.Click finds nothing to click.
		Assert.False(submit.interactable);
		Assert.False(Device.Click("ShareEnergyScreen.Submit"));
		Click("ShareEnergyScreen.OnCloseButton");
		Assert.Contains("[LifeForceScreen]", Device.Screen());
		Assert.DoesNotContain("[ShareEnergyScreen]", Device.Screen());
		Assert.DoesNotContain("[MissionCompletedWindow]", Device.Screen());
		Assert.False(missionCompleted);
		Assert.Equal(lifeForce, Data.GetLifeCurrency());
	}
}
