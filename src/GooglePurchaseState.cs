/**
 * String codes representing a Google In App
 */
public enum GooglePurchaseState
{
  /// <summary>
  /// PURCHASED is zero, so it is also the value of an unassigned field.
  /// </summary>
  PURCHASED = 0,
  CANCELED = 1,
  REFUNDED = 2,
};
