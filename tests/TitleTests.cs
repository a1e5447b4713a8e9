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
		// A new game's terms close on the first agree once their box is ticked.
		Host.Run("type Canvas/GDPR(Clone)/Toggle true");
		Host.Run("click Canvas/GDPR(Clone) AgreeToTerms");
		Assert.True(PrimaryData.TermsAgreed);
	}
}
