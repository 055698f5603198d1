// Stand-in for AutoQualityChooser and the Android helper (AndroidHelper): plain device stand-ins; the frame rate is measured from the host's frames and the device reports a fast Wi-Fi connection. Not the real plugins; see README.
using System;
using UnityEngine;

public class AutoQualityChooser : MonoBehaviour
{
	public float currentFramerate;

	int frames;
	float elapsed;

	void Update()
	{
		frames++;
		elapsed += Time.unscaledDeltaTime;
		if (elapsed >= 0.5f)
		{
			currentFramerate = frames / elapsed;
			frames = 0;
			elapsed = 0f;
		}
	}
}

public class AndroidHelper
{
	static AndroidHelper helper;

	public static AndroidHelper instance { get { if (helper == null) helper = new AndroidHelper(); return helper; } }

	public bool IsWifiNetworkAvailable() { return true; }
	public bool IsMobileNetworkAvailable() { return false; }
	public bool IsFastConnection() { return true; }
}
