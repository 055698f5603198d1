/// These are the possible resolutions of an in-app purchase. The listener
/// will receive this value to let the app know the outcome of the in-app
/// purchase.
public enum GADInAppResolution
{
	/// The item was purchased successfully.
	RESOLUTION_SUCCESS,
	/// The item could not be purchased.
	RESOLUTION_FAILURE,
	/// The product ID sent by the in-app ad is invalid.
	RESOLUTION_INVALID_PRODUCT,
	/// The user cancelled the purchase.
	RESOLUTION_CANCELLED,
}
