using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	// Job 1: splash, intro, title with consent and guest login, loading, the map
	[Fact]
	public void FirstStartWithConsentAndGuestLoginReachesTheMap()
	{
		GameFixture.Boot();
		Assert.Equal("0_World_Map", SceneManager.GetActiveScene().name);
	}
}
