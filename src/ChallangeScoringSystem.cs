/// <summary>
/// Selects how proportion and money combine into a challenge score; AvgProportionOrMoney is zero
/// and so the default.
/// </summary>
public enum ChallangeScoringSystem
{
    AvgProportionOrMoney, // The proportion and the value are averaged (use when both take part and the scale can be very different)
    ProportionOrMoney, // The important value
    Proportion, // Only proportion
    Money // Only money
}
