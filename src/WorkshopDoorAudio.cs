/*
 * Plays a clip when the door opens or closes, but only if the WorkshopDoorLogic on the parent
 * reports the matching state.
 */
using UnityEngine;

public class WorkshopDoorAudio : MonoBehaviour
{
    public AudioClip audioClip;
    private bool inited = false;
    private WorkshopDoorLogic workshopLogic;

    void PlayOpen()
    {
        Init();

        if (workshopLogic.GetStatusBoolOpen())
        {
            PlayAudio();
        }
    }

    void PlayClose()
    {
        Init();

        if (!workshopLogic.GetStatusBoolOpen())
        {
            PlayAudio();
        }
    }

    /// <summary>
    /// Runs before each play: on the first call it adds an AudioSource and finds the door logic,
    /// and the audio shortcut used later reads that source.
    /// </summary>
    private void Init()
    {
        if (!inited)
        {
            this.gameObject.AddComponent<AudioSource>();
            audio.playOnAwake = false;
            audio.clip = audioClip;

            if (!workshopLogic)
            {
                workshopLogic = this.transform.parent.GetComponent<WorkshopDoorLogic>();
            }

            inited = true;
        }
    }

    private void PlayAudio()
    {
        audio.Play();
    }
}
