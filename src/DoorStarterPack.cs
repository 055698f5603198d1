/*
 * Drives a garage door that the player drags upward to reveal the starter pack. NGUI drag and
 * press events switch the 2D rigidbody between kinematic while held and physics-driven when
 * released, playing opening and falling sounds. Named trigger colliders decide when those sounds
 * may play and when a hit sound fires. Once the door leaves the bottom trigger, it rises by itself
 * and hides its panel. Each frame, overlays fade by the door's height.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class DoorStarterPack : MonoBehaviour
{
	/// <summary>
    /// Sirve para determinar cuando acaba de suar el drag
    /// el OnDrag no se puedede usar dado que se dispara constantemente.
    /// En el secuence de dos toques el segundo genera un drag con un valor 
    /// igual a cero. El estado de este se usa para determinar hasta cuando 
    /// se puede jugar el sonido
	/// </summary>
    private bool wasDragging = false;

    public UISprite fade;
    public UISprite fade2;
    public UISprite fade3;

    public UISprite fadeShadow;

    public AudioSource openingDoor;
    public AudioSource fallingDoor;
    public AudioSource hitDoor;
    public AudioSource autoOpen;

    public TweenAlpha flash;

    public UIPanel root;

    public UISprite shadowBot;

    public UISprite arrow;

    private bool canPlayUpAndDown;

    private bool wasMoved = false;

    private bool openingSoundIsPlaying = false;

    public bool isRealMoving = false;

    private bool moveUp = false;

    private bool alreadyEnter = false;

    private void OnEnable()
    {
        // The panel is handed to the menu logic on every enable.
        Manager.Instance.guiMenuLogic.pnDoor = root;
    }

	/// <summary>
	/// Evento para idnetifcar cuando se presiona o se suelta la 
	/// estructura que puede mover la puerta
	/// </summary>
	/// <param name="pressed">True si se oprime algo.</param>
    private void OnPress(bool pressed)
    {
        // Se suelta y se mueve
        if(!pressed && wasDragging)
        {
            wasDragging = false;
            // On release the rigidbody stops being kinematic, so physics moves the door again.
            rigidbody2D.isKinematic = false;

            if(!moveUp)
            {
                openingDoor.Stop();
                openingSoundIsPlaying = false;
                
                // The falling sound needs at least one drag and the door outside the sound
                // trigger, and is not restarted while already playing.
                if(!fallingDoor.isPlaying && wasMoved && canPlayUpAndDown)
                {
                    fallingDoor.Play();
                }
            }
        }
    }

	/// <summary>
	/// Evento que salta cuando se presiona el elemento sobre el NGUI, 
	/// y se esta moviendo
	/// </summary>
	/// <param name="delta">Delta.</param>
    private void OnDrag(Vector2 delta)
    {
        wasMoved = true;
        wasDragging = true;

        // se deja libre para mover
        rigidbody2D.isKinematic = true;

        fallingDoor.Stop();

        if(!openingDoor.isPlaying && canPlayUpAndDown)
        {
            openingDoor.Play();
            openingSoundIsPlaying = true;
        }
    }
	
	private void Update()
	{
        // Alpha drops linearly with height. For example, with height 200 and y = 100 the alpha is
        // 0.5. Lerp clamps, so alpha is 0 above the height and 1 below zero.
        fade.alpha = Mathf.Lerp(1,0,transform.localPosition.y/fade.height);
        fade2.alpha = Mathf.Lerp(1,0, transform.localPosition.y/fade.height);
        fade3.alpha = Mathf.Lerp(1,0, transform.localPosition.y/fade.height);

        fadeShadow.alpha = Mathf.Lerp(1,0,transform.localPosition.y/fade.height);

        arrow.alpha = Mathf.Lerp(1,0,transform.localPosition.y/arrow.height);
        shadowBot.alpha = Mathf.Lerp(1,0,transform.localPosition.y/shadowBot.height);

        // A door sinking more than 0.01 below the origin is snapped back to exactly zero.
        if(transform.position.y + 0.01f < Vector3.zero.y)
        {
            transform.position = Vector3.zero;
        }

        if(moveUp)
        {
            rigidbody2D.isKinematic = true;
            // The door is kept kinematic and moved up one local unit per second, so gravity cannot
            // pull it back.
            transform.Translate(Vector2.up*Time.deltaTime);

            // Past 1000 local units, the rise ends with the hit sound, the loops stopped, and the
            // door panel hidden.
            if(transform.localPosition.y > 1000)
            {
                hitDoor.Play();
                autoOpen.Stop();
                fallingDoor.Stop();
                openingSoundIsPlaying = false;
                NGUITools.SetActive(root.gameObject, false);
            }
        }
	}

    private void OnTriggerExit2D(Collider2D other)
    {
        // Leaving the bottom trigger commits the opening. The collider and drag component are
        // removed so the door can no longer be grabbed, and moveUp takes over.
        if(other.name == "TriggerBot")
        {
            moveUp = true;
            Destroy(GetComponent<BoxCollider2D>());
            Destroy(GetComponent<UIDragObject>());
            rigidbody2D.isKinematic = false;

            openingDoor.Stop();
            autoOpen.Play();
            fallingDoor.Stop();
        }

        // canPlayUpAndDown is true only while the door is outside the TriggerSounds region, since
        // entering it clears the flag.
        if(other.name == "TriggerSounds")
        {
            canPlayUpAndDown = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.name == "TriggerHit")
        {
            // The first entry into TriggerHit only sets alreadyEnter, so the hit sound plays from
            // the second entry on.
            if(alreadyEnter)
            {
                hitDoor.Play();
                openingDoor.Stop();
                fallingDoor.Stop();
                openingSoundIsPlaying = false;
            }
            else
            {
                alreadyEnter = true;
            }
        }

        if(other.name == "TriggerSounds")
        {
            canPlayUpAndDown = false;
        }
    }
}
