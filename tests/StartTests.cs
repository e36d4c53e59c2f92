// Starting the game and choosing a character on first launch, through the start's scene.
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstLaunchBootsToTheMainMenuAndAsksForACharacter()
	{
		string data = Boot.Start();
		string screen = Device.Screen();
		Assert.Contains("[MainScreen]", screen);
		Assert.Contains("[ChooseCharacterScreen]", screen);
		Assert.Equal(GameLogic.GameState.MENUS, GameLogic.GetInstance().gameState);
		Assert.True(File.Exists(Path.Combine(data, "data.xml")) || Directory.GetFiles(data, "*.xml").Length > 0);
	}
}
