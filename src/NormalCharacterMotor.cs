/*
 * Moves the character each frame from the desired movement and facing held on the CharacterMotor
 * base, and handles health and footsteps. Update turns the body first. UpdateVelocity then
 * regenerates health, builds the movement vector, moves the CharacterController, and pushes the
 * player away from nearby cars, which can cost health. A red HealthGUI overlay grows more opaque
 * as health drops. CollisionFoot copies a surface's clips into step1c and step2c before sending
 * OnFootLift.
 */
using UnityEngine;

[RequireComponent (typeof (CharacterController))]
public class NormalCharacterMotor : CharacterMotor
{
    public LayerMask layerMask;
    public Transform hiter;

    public float maxRotationSpeed = 270f;
    private bool firstframe = true;

    [HideInInspector]
    public CharacterController controller;

    void Start()
    {
        MyAnimator = transform.GetComponent<Animator>();
        controller = GetComponent<CharacterController>();
    }
    float speed = 1f;

    void Update()
    {
        HealthGUI.pixelInset = new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height);
        // Make the character rotate towards the target rotation.
        UpdateFacingDirection();

        //Update the velocity of the character
        UpdateVelocity();
        // Footstep volume follows horizontal speed: |x| + |z| is capped at 4, halved and clamped
        // to 1, so 1.5 plus 0.5 gives full volume and 0.6 alone gives 0.3.
        step_speed = Mathf.Clamp(Mathf.Abs(movement.z) + Mathf.Abs(movement.x), 0f, 4f);
        audio.volume = Mathf.Clamp01(step_speed / 2f);
    }

    Vector3 movement;

    /// <summary>
    /// A target shorter than 0.1 (squared 0.01) leaves the rotation unchanged. Otherwise
    /// ConstantSlerp gets a step of maxRotationSpeed * Time.deltaTime, which is 4.5 at 270 and 60
    /// fps.
    /// </summary>
    void UpdateFacingDirection()
    {
        // Make the character rotate towards the desired facing direction.

        // Calculate the desired direction we want to be facing in.
        // If there's input then it's the same as the movement direction...
        // ...but with no input we want to be facing the same forward/up direction we already are.
        float desiredFacingAmount = desiredFacingDirection.magnitude;

        // With facing magnitude 0 the target is desiredMovementDirection turned into world space
        // by the current rotation. At 1 it is desiredFacingDirection alone, and values in between
        // blend the two.
        Vector3 desiredDir = transform.rotation * desiredMovementDirection * (1f - desiredFacingAmount) + desiredFacingDirection * desiredFacingAmount;

        // Make sure our movement direction is parallel to the ground.
        desiredDir = Util.ProjectOntoPlane(desiredDir, transform.up);

        // Correct the forward direction so that we are facing in the correct direction.
        desiredDir = alignCorrection * desiredDir;

        // Calculate the rotation we want to be at.
        if (desiredDir.sqrMagnitude > 0.01f)
        {
            // Rotate towards desired facing direction.
            Vector3 newForward = Util.ConstantSlerp(transform.forward, desiredDir, maxRotationSpeed * Time.deltaTime);

            // Make sure our facing direction is parallel to the ground.
            newForward = Util.ProjectOntoPlane(newForward, transform.up);

            // Make the character face in the desired direction.
            Quaternion newRotation = default(Quaternion);
            newRotation.SetLookRotation(newForward, transform.up);
            transform.rotation = newRotation;
        }
    }

    /// <summary>
    /// movement is a field, so while airborne it keeps last frame's value and gravity keeps adding
    /// to it, carrying momentum through jumps and falls.
    /// </summary>
    void UpdateVelocity()
    {
        Health();
        // Get the current velocity of the character.
        Vector3 vel = controller.velocity;
        // controller.velocity reflects the previous Move, so the first frame starts from rest.
        if (firstframe)
        {
            vel = Vector3.zero;
            firstframe = false;
        }

        // If we are on the ground, remove any velocity that is perpendicular to the ground. We do this to avoid the character slowly cimbing up a sloping charactercontroller.
        if (grounded)
        {
            vel = Util.ProjectOntoPlane(vel, transform.up);
        }

        // We're not jumping by default.
        jumping = false;

        if (grounded)
        {
            movement = vel;

            // Check how much we want to change our velocity.
            Vector3 velocityChange = desiredVelocity - vel;

            // Clamp the velocity change so we don't move too quickly.
            if (velocityChange.magnitude > maxVelocityChange)
            {
                // Acceleration is capped: with maxVelocityChange 1, going from rest toward a
                // desired 5 adds only 1 this frame.
                velocityChange = velocityChange.normalized * maxVelocityChange;
            }

            // Add the change to our velocity.
            movement += velocityChange;
            if (canJump && Input.GetButton("Jump"))
            {
                // The launch adds sqrt(2 * jumpHeight * gravity) upward; jumpHeight 2 and gravity
                // 20 give about 8.94.
                MyAnimator.SetBool("Jump", true);
                // Apply initial velocity if we can jump, but we aren't yet.
                movement += transform.up * Mathf.Sqrt(2f * jumpHeight * gravity);
                jumping = true;
            }
            else
            {
                MyAnimator.SetBool("Jump", false);
                MyAnimator.SetFloat("PlayerSpeed", new Vector3(controller.velocity.x, 0f, controller.velocity.z).magnitude / 4);
            }
        }

        //Apply gravity.
        movement += transform.up * -gravity * Time.deltaTime;

        //Longer jumps.
        if (jumping)
        {
            // jumping is reset every frame and set only on the launch frame, so half of the
            // gravity is given back on that frame alone.
            movement -= transform.up * -gravity * Time.deltaTime / 2f;
        }

        //Move the charactercontroller!
        CollisionFlags moveFlags = controller.Move(movement * Time.deltaTime);

        grounded = (moveFlags & CollisionFlags.CollidedBelow) != 0;
        // The linecast below uses mask 1, so only the Default layer can block or report the hit.
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, 0.5f, layerMask);

        speed = Mathf.MoveTowards(speed, 1, 0.02f);

        foreach (Collider item in hitColliders)
        {
            if (item.transform.tag == "carcollider" || item.transform.tag == "Player")
            {
                RaycastHit hit;

                if (item.transform.root.GetComponent<CarController>())
                {
                    if (Physics.Linecast(transform.position, item.transform.position, out hit, 1))
                    {
                        if (Vector3.Distance(transform.position, item.transform.root.GetComponent<CarController>().hitFront.position) < 2f)
                        {
                            // Damage needs full health, and Health regenerates 10 per second, so
                            // after a 40-point hit no further damage lands for 4 seconds.
                            if (health == 100)
                            {
                                Vector3 carVelocity = item.transform.root.rigidbody.velocity;
                                if (carVelocity.magnitude > 1)
                                {
                                    hiter.audio.Play();
                                    // Damage scales with the car's spin: an angular velocity of
                                    // 0.1 costs 30 health.
                                    health -= (item.transform.root.rigidbody.angularVelocity.magnitude) * 300;
                                }
                            }

                            // The push along the unit hit normal is car speed / 50 of a unit and
                            // is capped by Lerp, so a car at 25 pushes 0.5 and one at 50 or more
                            // pushes 1.
                            transform.position = Vector3.Lerp(transform.position, transform.position + hit.normal, item.transform.root.rigidbody.velocity.magnitude / 50);
                        }

                        if (item.transform.root.rigidbody.velocity.magnitude > 0.05f)
                        {
                            transform.position = transform.position + (hit.normal / 50);

                            if (Vector3.Distance(transform.position, hit.point) < 1f)
                            {
                                speed = 0f;
                            }
                        }

                        Debug.DrawLine(transform.position, hit.point, Color.red);
                    }
                }
            }
        }
    }
    public Camera myCamera;
    public GUITexture HealthGUI;
    /// <summary>
    /// Called first in UpdateVelocity. Health is clamped to 0..100 and regenerates 10 per second.
    /// The overlay alpha is (100 - health) / 100, so full health is invisible and 60 gives 0.4.
    /// </summary>
    void Health()
    {

        health = Mathf.Clamp(health, 0, 100);
        health = Mathf.MoveTowards(health, 100, Time.deltaTime * 10);
        if (health == 0)
        {
            HealthGUI.enabled = false;
        }
        else
        {
            HealthGUI.enabled = true;
        }
        HealthGUI.color = new Color(255, 0, 0, Mathf.Abs(health - 100) / 100);

    }
    public float health = 100f;
    private Animator MyAnimator;
    [HideInInspector]
    public AudioClip step1c;
    [HideInInspector]
    public AudioClip step2c;
    public step_sound[] stepSounds;
    private float step_speed;
    private float step;
    /// <summary>
    /// Nothing plays while a clip is still sounding, and calls alternate the two clips; step starts
    /// at 0, so the first call plays step2c.
    /// </summary>
    void OnFootLift()
    {
        if (!audio.isPlaying)
        {
            step = step + 1;
            step = Mathf.Repeat(step, 2);
            if (step == 0)
            {
                audio.clip = step1c;
                audio.Play();
            }
            if (step == 1f)
            {
                audio.clip = step2c;
                audio.Play();
            }
        }
    }

    /// <summary>
    /// Pairs two alternating footstep clips with the ground tag that CollisionFoot compares
    /// against.
    /// </summary>
    [System.Serializable]
    public class step_sound
    {
        public AudioClip step1;
        public AudioClip step2;
        public string tag;
    }
}
