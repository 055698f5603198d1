/// A enum containing GDV ad request size constants.
public enum GADBannerSize
{
	/// Standard AdSense for Mobile size ad is 320x50 pixels.
	BANNER = 1,
	/// Smart banner ad height is dynamic depending on device.
	SMART_BANNER = 2,
	/// Full size ad is 468x60 pixels.
	FULL_BANNER = 3,
	/// Large size ad is 728x90 pixels.
	LEADERBOARD = 4,
	/// Medium rectangle ad is 300x250 pixels
	MEDIUM_RECTANGLE = 5
}
