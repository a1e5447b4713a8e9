using System;
using Xunit;

public class TitleTests
{
	[Fact]
	public void TitleShowsVersionsAndPlayOpensTheTown()
	{
		// No time server here: the clock lookup fails at once, on this machine only.
		Environment.SetEnvironmentVariable("TIME_SERVER_URL", "http://127.0.0.1:9/");
		Host.Boot();
		string title = Host.Run("show Canvas");
		Assert.Contains("Game v", title);
		Assert.Contains("Balance ", title);

		Host.Run("click Canvas ClickPlay");
		Assert.NotNull(UnityEngine.GameObject.Find("Canvas").GetComponent<TownScript>());
		Assert.Contains("Gold", Host.Run("show Canvas"));
	}
}
