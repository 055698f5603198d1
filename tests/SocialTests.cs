/*
 * Checks the Facebook and Play Games managers reached through Manager after boot, and the sign-in
 * adapters on their own. The logged-in state comes from LoggedInFacebook, which boots and logs in.
 * The outcome of each call is read from its callbacks, the manager flags, the Play Games score
 * table and the lines in Host.Log.
 */
using GaldaRa.SocialPlugin;
using GaldaRa.SocialPlugin.Adapters;
using UnityEngine;
using Xunit;

public class SocialTests : HostTest
{
	/// <summary>
	/// Boots the menu and logs in, checking that the login's success callback ran exactly once
	/// after one frame.
	/// </summary>
	private FacebookManager LoggedInFacebook()
	{
		BootToMenu();
		FacebookManager facebook = Manager.Instance.facebookManager;
		Assert.True(facebook.isInitialized);
		Assert.False(facebook.isLoggedIn);
		int succeeded = 0;
		facebook.Login(() => succeeded++, () => { }, () => { });
		Host.Frame();
		Assert.Equal(1, succeeded);
		Assert.True(facebook.isLoggedIn);
		return facebook;
	}

	[Fact]
	public void FacebookLogsInAndOut()
	{
		FacebookManager facebook = LoggedInFacebook();
		facebook.Logout();
		Assert.False(facebook.isLoggedIn);
	}

	[Fact]
	public void FacebookInvitesOnlyWhenLoggedIn()
	{
		BootToMenu();
		FacebookManager facebook = Manager.Instance.facebookManager;
		// Before login, inviting sends no app request.
		facebook.InviteFriends();
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Log] FB.AppRequest"));

		// LoggedInFacebook boots the menu again before logging in.
		facebook = LoggedInFacebook();
		facebook.InviteFriends();
		Assert.Contains("[Log] FB.AppRequest 'Drive with me': Come and drive with me!", Host.Log);
		Assert.Contains("[Log] Facebook :: Inviting Friends", Host.Log);
	}

	[Fact]
	public void FacebookFriendsListAndImageFeed()
	{
		FacebookManager facebook = LoggedInFacebook();
		FBFriend[] friends = null;
		// The friends callback runs before the call returns, with an empty array rather than null.
		facebook.RequestGameFriends(list => friends = list);
		Assert.NotNull(friends);
		Assert.Empty(friends);

		int posted = 0, failed = 0;
		facebook.FeedImage("my car", new Texture2D(4, 4), () => posted++, () => failed++);
		Assert.Equal(1, posted);
		Assert.Equal(0, failed);
		Assert.Contains(Host.Log, line => line.StartsWith("[Log] FB.API POST me/photos"));
	}

	[Fact]
	public void TheSignInAdaptersInitializeAgainAndLogInWithoutACallback()
	{
		FacebookAdapter facebook = new FacebookAdapter();
		facebook.Init(null);
		Host.Frame();
		facebook.Login();
		Host.Frame();
		Assert.True(facebook.IsLoggedIn());
		ISocial[] others = { new GooglePlayAdapter(), new GameCenterAdapter() };
		foreach (ISocial social in others)
		{
			social.Init(null);
			// Init is called twice on each adapter; the repeat must leave it initialized and log
			// no exception.
			social.Init(null);
			Assert.True(social.IsInitialized());
		}
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));
	}

	[Fact]
	public void PlayGamesSignsInReportsScoresAndShowsLeaderboards()
	{
		BootToMenu();
		Host.Frame();
		GameServicesManager services = Manager.Instance.gameServicesManager;
		Assert.True(services.isInitialized);
		Assert.False(services.isLoggedIn);

		// Asking for a leaderboard while signed out signs in first and then shows it.
		services.ShowLeaderboardOrLogin("trial_1");
		Assert.True(services.isLoggedIn);
		Assert.Contains("[Log] PlayGamesPlatform.ShowLeaderboardUI trial_1", Host.Log);

		services.ShareLeaderboardScore("trial_1", 4200);
		Assert.Equal(4200, GooglePlayGames.PlayGamesPlatform.Instance.Scores["trial_1"]);
		services.ShowAllLeaderboardOrLogin();
		Assert.Contains("[Log] PlayGamesPlatform.ShowLeaderboardUI", Host.Log);
	}
}
