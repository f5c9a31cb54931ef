using Xunit;

public class SmokeTests
{
	[Fact]
	public void PlayReachesResult()
	{
		var play = new Play();
		play.StartGame();
		Singleton<GameSystem>.Instance.GetGameRecordData();
		Play.QuitToResult();
		Assert.True(Play.Get<ResultViewController>().IsShow());
	}
}
