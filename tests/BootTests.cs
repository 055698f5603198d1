using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from a fresh host with its own saved-data folder.
/// </summary>
public abstract class HostTest : IDisposable
{
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected HostTest()
	{
		Directory.CreateDirectory(dataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Host.Reset();
	}

	public virtual void Dispose()
	{
		Host.Reset();
		Environment.SetEnvironmentVariable("S3_STANDIN_DIR", null);
		Directory.Delete(dataDir, true);
	}

	/// <summary>
	/// A folder for the S3 stand-in holding the configuration file with this text (none if null).
	/// </summary>
	protected string ConfigFolder(string configText)
	{
		string bucket = Path.Combine(dataDir, "s3", "default-bucket");
		Directory.CreateDirectory(bucket);
		if (configText != null)
		{
			File.WriteAllText(Path.Combine(bucket, "gameconfig_ANDROID.json"), configText);
		}
		return Path.Combine(dataDir, "s3");
	}

	protected static string SampleConfig()
	{
		return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "S3StandIn", "default-bucket", "gameconfig_ANDROID.json"));
	}

	/// <summary>
	/// The device's back key, pressed and released.
	/// </summary>
	protected static void BackKey()
	{
		Host.SetKey(KeyCode.Escape, true);
		Host.Frame();
		Host.SetKey(KeyCode.Escape, false);
		Host.Run(2);
	}

	/// <summary>
	/// Boots the loading scene as the start does (with the scenes a test registers over the start's)
	/// and runs until the menu scene is up.
	/// </summary>
	protected void BootToMenu(Action registerScenes = null)
	{
		GameStart.RegisterScenes();
		if (registerScenes != null)
		{
			registerScenes();
		}
		Application.LoadLevel(Manager.SCENE_LOADING);
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_MENU, 600));
	}
}

public class BootTests : HostTest
{
	[Fact]
	public void LoadingSceneBootsThroughManagerToTheMenu()
	{
		BootToMenu();
		Host.Run(5);

		Manager manager = Manager.Instance;
		Assert.NotNull(manager);
		Assert.NotNull(manager.guiMenuLogic);
		Assert.Same(manager.guiMenuLogic, manager.guiCurrentLogic);
		Assert.False(SettingsManager.GetBool("keyCarsNeedFirstLoad", true));
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));
	}
}
