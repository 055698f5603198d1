/// <summary>
/// Task contract: add progress by deltas, report completion, and expose progress through
/// GetProgress01.
/// </summary>
public interface ITask
{
    bool IsComplete();
    void AddProgress(float deltaValue);
    float GetProgress01();
}
