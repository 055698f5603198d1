/*
 * Runs a course of child checkpoints: Awake gathers them, Start sorts them by the chosen rule and
 * shows only the first, and each call to Check tests a box against the current one. In Secuential
 * mode a hit plays the audio, raises OnPassThroughCheckpointEvent, marks the checkpoint done, and
 * hides it in favour of the next list entry. Once no checkpoint is left undone,
 * OnPassThroughAllCheckpointEvent fires and Check does nothing until Restart. The two index fields
 * carry the progress, and IsCompleted compares them; the other execution modes throw in Check and
 * IsCompleted.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CheckpointMaster : MonoBehaviour
{
    // >>>>>>>>>> CONTRATO PUBLICO
    public Vector3 defaultCheckpointSize = Vector3.one;
    public Vector3 defaultCheckpointOffset = new Vector3(0, 0.5f, 0);
    /// <summary>
    /// Sort rule applied once in Start; Restart does not sort again.
    /// </summary>
    public CheckpointOrderBy orderBy = CheckpointOrderBy.ByNumber;
    /// <summary>
    /// Only Secuential is handled by Check; None and Random throw there and in IsCompleted.
    /// </summary>
    public CheckpointExecutionMode executionMode = CheckpointExecutionMode.Secuential;
    // <<<<<<<<<< FIN DE CONTRATO PUBLICO

    // >>>>>>>>>> DE USO RESTRINGIDO
    [HideInInspector]
    public List<CheckpointScript> checkpoints;

    /// <summary>
    /// Index into checkpoints of the one that must be passed next.
    /// </summary>
    private int _currentCheckpointIndex;
    /// <summary>
    /// Index of the checkpoint passed most recently, or -1 before any pass; equal to the current
    /// index only after the final one is passed.
    /// </summary>
    private int _lastCheckpointIndex;
    private int _intAux;
    private AudioSource _audioSource;
    /// <summary>
    /// Raised with the checkpoint just passed, before it is marked done.
    /// </summary>
    public CheckpointMasterCallbackEvent OnPassThroughCheckpointEvent;
    /// <summary>
    /// Raised once the final checkpoint is passed. The argument comes from GetLast, which returns
    /// null when the current index is 0 or less.
    /// </summary>
    public CheckpointMasterCallbackEvent OnPassThroughAllCheckpointEvent;
    // <<<<<<<<<< FIN DE USO RESTRINGIDO

    void Awake()
    {
        // Without includeInactive this returns only components on active objects, this GameObject
        // included, so checkpoints inactive at Awake are never in the list.
        checkpoints = new List<CheckpointScript>(GetComponentsInChildren<CheckpointScript>());
        _audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        // Sorting must come before initialization, because initialization shows the entry at the
        // start index of the sorted list.
        OrderBy();
        InitializeCheckpoints();
    }

    //Aplica el algoritmo para ordenar los checkpoints, dependiendo del modo
    private void OrderBy()
    {
        switch (orderBy)
        {
            case CheckpointOrderBy.None: break;
            case CheckpointOrderBy.ByNumber:
                {
                    try
                    {
                        // Parses GameObject names as integers, so "2" sorts before "10". A name
                        // such as "A1" throws, the error is logged, and the list is not guaranteed
                        // to be in order.
                        checkpoints.Sort(delegate(CheckpointScript p1, CheckpointScript p2) { return int.Parse(p1.name).CompareTo(int.Parse(p2.name)); });
                    }
                    catch (Exception)
                    {
                        Debug.LogError("Error al ordenar los checkpoints, revisar los nombres: TODOS DEBEN SER NUMÉRICOS");
                    }
                    break;
                }
            case CheckpointOrderBy.ByName:
                {
                    // Plain string comparison, so names "10" and "2" come out as "10", "2".
                    checkpoints.Sort(delegate(CheckpointScript p1, CheckpointScript p2) { return p1.name.CompareTo(p2.name); });
                    break;
                }
        }
    }

    private void InitializeCheckpoints()
    {
        // -1 differs from every valid current index, so IsCompleted reports false after a start or
        // Restart.
        _lastCheckpointIndex = -1;

        switch (executionMode)
        {
            // With None no checkpoint is hidden and the index stays -1.
            case CheckpointExecutionMode.None: _currentCheckpointIndex = -1;
                break;

            case CheckpointExecutionMode.Secuential:
                _currentCheckpointIndex = 0; //desde el incio
                for (int i = 0; i < checkpoints.Count; i++)
                {
                    checkpoints[i].done = false;
                    checkpoints[i].Hide();
                }
                break;

            case CheckpointExecutionMode.Random:
                // The integer Range excludes the upper bound, so the start index is 0 to Count -
                // 1.
                _currentCheckpointIndex = UnityEngine.Random.Range(0, checkpoints.Count); //desde cualquier (posición aleatoria)
                for (int i = 0; i < checkpoints.Count; i++)
                {
                    checkpoints[i].done = false;
                    checkpoints[i].Hide();
                }
                break;
        }

        // Needs at least one checkpoint; an empty list throws here.
        checkpoints[_currentCheckpointIndex].Show();
    }

    /// <summary>
    /// Se encarga de setear el checkpoint a true, desactivar el checkpoint y desplegar el siguiente
    /// </summary>
    /// <param name="position">Posicion del punto que choca</param>
    /// <param name="radius">Radio del punto que choca con el checkpoint</param>
    public void Check(Vector3 position, Vector3 radius)
    {
        // Once the final checkpoint is passed, further hits are ignored until Restart.
        if (IsCompleted()) return;

        switch (executionMode)
        {
            case CheckpointExecutionMode.None: throw new NotImplementedException("no se ha programado DoCheck para CheckpointExecutionMode.None");
            case CheckpointExecutionMode.Secuential: DoCheckSecuentialMode(position, radius); break;
            case CheckpointExecutionMode.Random: throw new NotImplementedException("no se ha programado DoCheck para CheckpointExecutionMode.Random");
        }
    }

    private void DoCheckSecuentialMode(Vector3 position, Vector3 radius)
    {
        //Si no ha pasado por checkpoints, debe pasar por el primero para comenzar a avanzar
        // Any goal box counts only once a goal is the current checkpoint.
        if (IsInCurrentCheckpoint(position, radius) || (GetCurrent().isGoal && IsInGoalCheckpoint(position, radius)))
        {
            PlayDoneAudio();

            // Listeners get the checkpoint while it is still current and not yet done.
            if (OnPassThroughCheckpointEvent != null) OnPassThroughCheckpointEvent(GetCurrent());
            
            SetCurrentCheckpointDone();

            // GoToNextCheckpoint returns false only after the final checkpoint is marked done, so
            // the all-passed event fires exactly once per run.
            if (!GoToNextCheckpoint())
                if (OnPassThroughAllCheckpointEvent != null) OnPassThroughAllCheckpointEvent(GetLast()); 
        }
    }

    private bool GoToNextCheckpoint()
    {
        // Scans the done flags rather than the index, so one undone entry anywhere keeps the
        // course open.
        if (HasRemainingCheckpoints())
        {
            switch (executionMode)
            {
                case CheckpointExecutionMode.None: throw new NotImplementedException("no se ha programado GoToNextCheckpoint para CheckpointExecutionMode.None");

                case CheckpointExecutionMode.Secuential:
                    {
                        HideCurrent();
                        // The previous index is recorded before the increment. For example,
                        // passing 2 of 5 sets last = 2 and current = 3.
                        _lastCheckpointIndex = _currentCheckpointIndex;
                        _currentCheckpointIndex += 1;
                        // Clears isCurrent on every entry first, so at most one is flagged
                        // current.
                        SetCheckpointAsCurrent(_currentCheckpointIndex);
                        ShowCurrent();
                        break;
                    }

                case CheckpointExecutionMode.Random:
                    {
                        throw new NotImplementedException("no se ha programado GoToNextCheckpoint para CheckpointExecutionMode.Random");
                    }
            }

            return true;
        }
        else
        {
            // The current index stays the same and last is set equal to it, which makes
            // IsCompleted true.
            HideCurrent();
            _lastCheckpointIndex = _currentCheckpointIndex;
            return false;
        }
    }

    /// <summary>
    /// Float-radius variant, testing a cube of equal half extents on each axis.
    /// </summary>
    private bool IsInCurrentCheckpoint(Vector3 position, float radius)
    {
        return IsInCheckpoint(_currentCheckpointIndex, position, radius);
    }

    /// <summary>
    /// Evalua si una posición y un radio de un objeto se encuentran en el cuadrado del checkpoint index
    /// </summary>
    /// <param name="index">Indice del checkpoint en la lista checkpoint del checkpoint master</param>
    /// <param name="position">Posición del punto</param>
    /// <param name="radius">radio del punto</param>
    /// <returns>true o false en caso de que la posición y el radio del objeto este dentro del checkpoint</returns>
    private bool IsInCheckpoint(int index, Vector3 position, float radius)
    {
        return checkpoints[index].CheckIn(position, radius);
    }

    private bool IsInCheckpoint(int index, Vector3 position, Vector3 radius)
    {
        return checkpoints[index].CheckIn(position, radius);
    }

    private bool IsInCurrentCheckpoint(Vector3 position, Vector3 radius)
    {
        return GetCurrent().CheckIn(position, radius);
    }

    /// <summary>
    /// Tests every checkpoint flagged isGoal, not only the current one. Returns on the first
    /// overlap.
    /// </summary>
    private bool IsInGoalCheckpoint(Vector3 position, Vector3 radius)
    {
        for (int i = 0; i < checkpoints.Count; i++)
        {
            if (checkpoints[i].isGoal && checkpoints[i].CheckIn(position, radius))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Same scan as above but returns the index of the first goal hit, or -1 when none.
    /// </summary>
    private int IsInGoalCheckpoint(Vector3 position, float radius)
    {
        for (int i = 0; i < checkpoints.Count; i++)
        {
            if (checkpoints[i].isGoal && checkpoints[i].CheckIn(position, radius))
                return i;
        }

        return -1;
    }

    /// <summary>
    /// True when any checkpoint still has done == false.
    /// </summary>
    private bool HasRemainingCheckpoints()
    {
        for (int i = 0; i < checkpoints.Count; i++)
        {
            if (!checkpoints[i].done)
                return true;
        }

        return false;
    }

    private void SetCurrentCheckpointDone()
    {
        SetCheckpointDone(_currentCheckpointIndex);
    }

    private void SetAllCheckpointDone()
    {
        for (int i = 0; i < checkpoints.Count; i++)
        {
            checkpoints[i].done = true;
        }
    }

    //Es como SetCurrentCheckpointDone, solo que se le debe indicar el índice del checkpoint
    private void SetCheckpointDone(int index)
    {
        checkpoints[index].done = true;
    }

    /// <summary>
    /// Every other entry loses the current flag, so exactly one checkpoint is current afterwards.
    /// </summary>
    private void SetCheckpointAsCurrent(int index)
    {
        for (int i = 0; i < checkpoints.Count; i++)
        {
            if (checkpoints[i].isCurrent)
                checkpoints[i].isCurrent = false;
        }

        checkpoints[index].isCurrent = true;
    }

    private void ShowCurrent()
    {
        checkpoints[_currentCheckpointIndex].Show();
    }

    private void HideCurrent()
    {
        checkpoints[_currentCheckpointIndex].Hide();
    }

    /// <summary>
    /// Resets the done flags and shows the start checkpoint again, without sorting.
    /// </summary>
    public void Restart()
    {
        InitializeCheckpoints();
    }

    public int GetCount()
    {
        return checkpoints.Count;
    }

    public int GetDoneCount()
    {
        // Counts into a field rather than a local, then returns it.
        _intAux = 0;

        for (int i = 0; i < checkpoints.Count; i++)
        {
            if (checkpoints[i].done)
                _intAux++;
        }

        return _intAux;
    }

    public int GetRemaining()
    {
        // For example, 5 checkpoints with 2 done gives 3.
        return GetCount() - GetDoneCount();
    }

    public CheckpointScript GetCurrent()
    {
        // Throws while the index is -1 (None mode) or the list is empty.
        return checkpoints[_currentCheckpointIndex];
    }

    public CheckpointScript GetLast()
    {
        // Returns null while the current index is 0 or below, even when the last index is set.
        if (_currentCheckpointIndex <= 0)
            return null;

        return checkpoints[_lastCheckpointIndex];
    }

    public bool IsCompleted()
    {
        switch (executionMode)
        {
            case CheckpointExecutionMode.None: throw new NotImplementedException("no se ha programado GoToNextCheckpoint para CheckpointExecutionMode.None");
            // True only after the else branch of GoToNextCheckpoint has copied the current index
            // into the last one.
            case CheckpointExecutionMode.Secuential: return _lastCheckpointIndex == _currentCheckpointIndex;
            case CheckpointExecutionMode.Random: throw new NotImplementedException("no se ha programado GoToNextCheckpoint para CheckpointExecutionMode.Random");
            default: throw new NotImplementedException("no se ha programado GoToNextCheckpoint para CheckpointExecutionMode.Random");
        }
    }

    public void ShowAll()
    {
        for (int i = 0; i < checkpoints.Count; i++)
        {
            checkpoints[i].Show();
        }
    }

    public void ShowLast()
    {
        // Shows the final list entry, not the most recently passed one.
        checkpoints[checkpoints.Count - 1].Show();
    }

    public void HideAllButCurrent()
    {
        // Hides every checkpoint, the current one included, then shows the current one again.
        for (int i = 0; i < checkpoints.Count; i++)
        {
            checkpoints[i].Hide();
        }

        checkpoints[_currentCheckpointIndex].Show();
    }

    private void PlayDoneAudio()
    {
        // The AudioSource is optional; without one, passes are silent.
        if (_audioSource != null)
        {
            _audioSource.Play();
        }
    }
}
