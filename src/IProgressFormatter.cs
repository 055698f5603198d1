/// <summary>
/// Turns a progress value and its target into display text.
/// </summary>
public interface IProgressFormatter
{
    string Format(float progress, float target);
}
