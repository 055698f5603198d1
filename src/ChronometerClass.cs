using UnityEngine;

/// <summary>
/// A per-instance version of Chronometer, adding a countdown in real time that ignores the time
/// scale.
/// </summary>
public class ChronometerClass
{
    private float _last;		// Time.time de la última vez que se actualizó _elapsed
    private float _lastRemaining;	// Time.time de la última vez que se actualizó _remaining
    private float _lastUnscaled;	// realtimeSinceStartup de la última vez que se actualizó _remainingUnescaled
    private float _elapsed;	// Segundos que han pasado desde Start
    private float _remaining;	// Segundos restantes
    private float _remainingUnescaled;	// Segundos restantes en tiempo real
    private bool _paused;		// ¿Estamos en pausa?
    private bool _running;		// ¿Estamos ejecutando el cronómetro?


    // El cronómetro arranca desde 0
    public void Start()
    {
        if (_running)
            return;

        // Start after Pause resumes and keeps elapsed time; only a stopped or fresh clock starts
        // again from 0.
        if (!_paused)
            _elapsed = 0;
        else
            _paused = false;

        _running = true;
        _last = _lastRemaining = Time.time;
        _lastUnscaled = Time.realtimeSinceStartup;
    }

    // El cronómetro retoma desde donde acabó
    public void Resume()
    {
        if (_running)
            return;

        if (!_paused)
            return;

        _paused = false;

        _running = true;
        _last = _lastRemaining = Time.time;
        _lastUnscaled = Time.realtimeSinceStartup;
    }

    // Cuando ejecutemos Pause, el cronómetro se quedará en pausa
    public void Pause()
    {
        if (_paused)
            return;

        UpdateElapsed();

        _running = false;
        _paused = true;
    }

    // Cuando ejecutemos Stop, el cronómetro se detendrá
    public void Stop()
    {
        UpdateElapsed();

        _paused = false;
        _running = false;
    }

    // Cuando ejecutemos Reset, el cronómetro quedará a cero
    public void Reset()
    {
        _running = false;
        _paused = false;

        _elapsed = 0;
        _remaining = 0;
        _remainingUnescaled = 0;
        _last = _lastRemaining = _lastUnscaled = 0;
    }


    public float GetElapsed()
    {
        UpdateElapsed();
        return _elapsed;
    }

    public float GetRemaining(float totalRemainingTime)
    {
        // The total is taken only while the countdown is 0, so it is set on the first call.
        if (_remaining == 0)
            _remaining = totalRemainingTime;

        return GetRemaining();
    }

    public float GetRemaining()
    {
        UpdateRemaining();
        return _remaining;
    }

    public float GetRemainingUnescaled(float totalRemainingTime)
    {
        if (_remainingUnescaled == 0)
            _remainingUnescaled = totalRemainingTime;

        return GetRemainingUnescaled();
    }

    public float GetRemainingUnescaled()
    {
        UpdateRemainingUnscaled();
        return _remainingUnescaled;
    }

    public bool IsRunning()
    {
        return _running;
    }

    public bool IsPaused()
    {
        return _paused;
    }

    private void UpdateElapsed()
    {
        if (!_running)
            return;

        _elapsed += Time.time - _last;
        _last = Time.time;
    }

    private void UpdateRemaining()
    {
        if (!_running)
            return;

        // Each update subtracts the scaled time since the last update of the countdown.
        _remaining -= (Time.time - _lastRemaining);
        _lastRemaining = Time.time;
    }

    private void UpdateRemainingUnscaled()
    {
        if (!_running)
            return;

        // The real-time countdown keeps its own realtimeSinceStartup stamp.
        _remainingUnescaled -= (Time.realtimeSinceStartup - _lastUnscaled);
        _lastUnscaled = Time.realtimeSinceStartup;
    }
}
