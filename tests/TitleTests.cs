using System;
using Xunit;

public class TitleTests
{
	[Fact]
	public void TitleShowsVersionsAndPlayOpensTheTown()
	{
		Host.Boot();
		string title = Host.Run("show Canvas");
		Assert.Contains("Game v", title);
		Assert.Contains("Balance ", title);

		Host.Run("click Canvas ClickPlay");
		Assert.NotNull(UnityEngine.GameObject.Find("Canvas").GetComponent<TownScript>());
		Assert.Contains("Gold", Host.Run("show Canvas"));
	}
}
