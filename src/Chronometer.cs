using UnityEngine;

/// <summary>
/// A single global stopwatch and countdown; all callers share the same static state.
/// </summary>
public class Chronometer
{
    private static float _last;		// Time.time de la última vez que se actualizó _elapsed
    private static float _lastRemaining;	// Time.time de la última vez que se actualizó _remaining
    private static float _elapsed;	// Segundos que han pasado desde Start
    private static float _remaining;	// Segundos restantes
    private static bool _paused;		// ¿Estamos en pausa?
    private static bool _running;		// ¿Estamos ejecutando el cronómetro?

    static Chronometer()
    {
    }

    // El cronómetro arranca desde 0
    public static void Start()
    {
        // Calling Start while running does nothing; Start from a paused state keeps the elapsed
        // time instead of zeroing it.
        if (_running)
            return;

        if (!_paused)
            _elapsed = 0;
        else
            _paused = false;

        _running = true;
        _last = _lastRemaining = Time.time;
    }

    // El cronómetro retoma desde donde acabó
    public static void Resume()
    {
        if (_running)
            return;

        if (!_paused)
            return;

        _paused = false;

        _running = true;
        _last = _lastRemaining = Time.time;
    }

    // Cuando ejecutemos Pause, el cronómetro se quedará en pausa
    public static void Pause()
    {
        // Pause only stops the clock when it was running; called after Stop it still sets paused,
        // so a later Start continues from the old time.
        if (_paused)
            return;

        UpdateElapsed();

        _running = false;
        _paused = true;
    }

    // Cuando ejecutemos Stop, el cronómetro se detendrá
    public static void Stop()
    {
        UpdateElapsed();

        _paused = false;
        _running = false;
    }

    // Cuando ejecutemos Reset, el cronómetro quedará a cero
    public static void Reset()
    {
        _running = false;
        _paused = false;

        _elapsed = 0;
        _remaining = 0;
        _last = _lastRemaining = 0;
    }


    public static float GetElapsed()
    {
        UpdateElapsed();
        return _elapsed;
    }

    public static float GetRemaining(float totalRemainingTime)
    {
        // Zero means "not set", so the total is only taken on the first call; a countdown that
        // reaches exactly 0 gets reloaded.
        if (_remaining == 0)
            _remaining = totalRemainingTime;

        return GetRemaining();
    }

    public static float GetRemaining()
    {
        UpdateRemaining();
        return _remaining;
    }

    public static bool IsRunning()
    {
        return _running;
    }

    public static bool IsPaused()
    {
        return _paused;
    }

    private static void UpdateElapsed()
    {
        if (!_running)
            return;

        // Elapsed and remaining keep their own timestamps, so reading one does not take time from
        // the other.
        _elapsed += Time.time - _last;
        _last = Time.time;
    }

    private static void UpdateRemaining()
    {
        if (!_running)
            return;

        _remaining -= (Time.time - _lastRemaining);
        _lastRemaining = Time.time;
    }
}
