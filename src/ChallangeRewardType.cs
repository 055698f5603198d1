/// <summary>
/// Kind of payout a challenge reward grants: a car, money or a percentage.
/// </summary>
public enum ChallangeRewardType
{
    Car,
    Money,
    Percentage
}
