/*
 * Drives a golf ball shot by shot. The ball rests kinematic and turns to follow the orbit camera's
 * yaw until the power bar's fire event calls HitBall. HitBall saves the spot, counts a stroke,
 * plays a clip chosen by force and pushes the ball forward. Update then waits until the ball has
 * spent a total of one second at or below speed 1.75, and calls StopBall, which freezes the body,
 * shows the aimer and restores rotation. Respawn returns to the last saved spot, and touching a
 * Hole-tagged object ends the level through GameScript.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallScript : MonoBehaviour {
    public ForceMode forceMode;
    public Rigidbody rb;
    /// <summary>
    /// Seconds of slow movement left before the ball counts as stopped; StopBall refills it to 1.
    /// </summary>
    public float stopCoolDownTimer = 1.0f;
    public float ballPower;
    public bl_CameraOrbit cam;
    public bool enableAimer;
    public GameObject AimingObject;
    GameScript m_gameScript;


    bool canMove;
    Quaternion m_ballRotation;
    /// <summary>
    /// Saved at Start and at every shot; Respawn moves the ball back to them.
    /// </summary>
    Vector3 m_deafultPos;
    Quaternion m_deafultRot;

    public AudioClip wallHitAC;
    public AudioClip fullPowerClip, halfPowerClip, lowPowerClip;
    public bool moving;
    // Use this for initialization
    public void Start () {
        m_deafultPos = this.transform.position;
        m_deafultRot = this.transform.rotation;
        m_gameScript = FindObjectOfType<GameScript>();
        rb = GetComponent<Rigidbody>();
        // The aimer is created first, so StopBall shows the clone, not the prefab.
        CreateAimer();
        // Starts kinematic and at rest, with the aimer shown.
        StopBall();
        Debug.Log("In The Ball Script Start");
        StartCoroutine(LateStart());
    }

    public void CreateAimer()
    {
        GameObject aimer = Instantiate(AimingObject, this.transform.position, Quaternion.identity);
        aimer.transform.parent = this.transform;
        aimer.transform.forward = -transform.forward;
        // Shifts the aimer 12 units along its local z after parenting, facing opposite the ball.
        aimer.transform.localPosition = new Vector3(aimer.transform.localPosition.x, aimer.transform.localPosition.y, aimer.transform.localPosition.z + 12);
        aimer.name = "Trail";
        // From here on the field holds the clone, so ToggleAimer shows and hides the clone.
        AimingObject = aimer;
    }
    public void ToggleAimer(bool value)
    {
        enableAimer = value;
        AimingObject.SetActive(value);
    }

    public IEnumerator LateStart()
    {
        // HitBall is subscribed and canMove set only after this one-second wait, so until then
        // Update does nothing and no shot can be fired.
        yield return new WaitForSeconds(1);
        Debug.Log("Found the " + FindObjectOfType<PowerBarController>());
        FindObjectOfType<PowerBarController>().onFireBall += HitBall;
        Debug.Log("Subing");
        cam = FindObjectOfType<bl_CameraOrbit>();
        canMove = true;
        Debug.Log("The Ball Can Now Move");
    }

    private void OnCollisionExit(Collision o)
    {
       
    }
    public void OnCollisionEnter(Collision ci)
    {
        if (ci.gameObject.CompareTag("Hole"))
            Victory();
    }
    // Update is called once per frame
    public void Update()
    {
        if (canMove)
        {
            if (cam != null && moving == false)
            {
                // Only yaw follows the camera while at rest, so the shot goes where the camera
                // faces; pitch and roll are kept.
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, cam.transform.eulerAngles.y, transform.eulerAngles.z);
            }
            if (rb.velocity.magnitude <= 1.75f && moving == true)
            {
                // The timer is not refilled when the ball speeds up again, so slow stretches add
                // up; at 60 frames per second about 60 slow frames stop the ball.
                stopCoolDownTimer -= 1 * Time.deltaTime;
                if (stopCoolDownTimer <= 0.0f)
                {
                    StopBall();
                }

            }
        }
    }

    void StopBall()
    {
       
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.isKinematic = true;
        stopCoolDownTimer = 1.0f;
        Debug.Log("Stop Ball");
        ToggleAimer(true);
        // Rotation returns to the one saved at the last shot, or at Start.
        this.transform.rotation = m_deafultRot;
        moving = false;
    }

    public Quaternion getBallRotation(){
        return m_ballRotation;
    }

    void HitBall(float currentForce)
    {
        // A shot while the ball is moving is ignored, so strokes count once per shot.
        if(!moving)
        {
            m_deafultPos = this.transform.position;
            m_deafultRot = this.transform.rotation;
            moving = true;
            m_gameScript.currentNumberOfStrokes++;
            if (GetComponent<AudioSource>())
            {
                Debug.Log("Play Sound");
                // Above 0.85 plays the full clip, above 0.5 the half clip, above 0.25 the low
                // clip, and 0.25 or less plays nothing; 0.6 plays the half clip.
                if (currentForce > 0.85f)
                {
                    GetComponent<AudioSource>().PlayOneShot(fullPowerClip);
                }
                else if (currentForce > 0.5)
                {
                    GetComponent<AudioSource>().PlayOneShot(halfPowerClip);
                }
                else if (currentForce > 0.25)
                {
                    GetComponent<AudioSource>().PlayOneShot(lowPowerClip);
                }
            }
            m_ballRotation = this.transform.rotation;
            rb.isKinematic = false;
            // Impulse size is force times ballPower along the ball's forward; 0.5 with ballPower
            // 20 gives 10.
            rb.AddForce((transform.forward) * (currentForce * ballPower), ForceMode.Impulse);
            ToggleAimer(false);
        }
    }

    public void Respawn()
    {
        this.transform.position = m_deafultPos;
        this.transform.rotation =  m_deafultRot;
        Debug.Log("Respawning");
        StopBall();
    }

    public void Victory()
    {
        // A kinematic body means the ball is already at rest, so StopBall is skipped.
        if (!rb.isKinematic)
        {
            StopBall();
        }
        if(m_gameScript)
        m_gameScript.Victory();
    }
}
