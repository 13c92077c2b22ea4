/*
 * Drives a car that accelerates forward on its own and steers from touch or the horizontal axis,
 * all in FixedUpdate while canMove is true. Steering is a yaw applied directly to the transform.
 * After each step the yaw decides isDrifting, whose setter raises onDrift only when the value
 * flips. Die freezes the car, shows the explosion and raises onDie, and Reset restores the start
 * pose saved in Start.
 */
using UnityEngine;

public class CarController : MonoBehaviour {
    public GameObject explosionObject;

    public float addForce = 20f;
    public float maxSpeed = 15f;
    private float rotationStrength;
    public bool canMove = true;

    private bool _isDrifting;
    private Rigidbody rigidbody;

    public delegate void OnDrift(bool isDrifting);
    public event OnDrift onDrift;

    private Vector3 initPosition;
    private Quaternion initRotation;

    private bool changeDirection;
    private bool holding;
    private bool holdingSpace;
    private bool holdingTouch;

    private float h;

    /// <summary>
    /// Comparing with the stored value means listeners hear once about entering a drift and once
    /// about leaving it, not on every physics step.
    /// </summary>
    public bool isDrifting {
        get {
            return _isDrifting;
        }
        set {
            if(value != _isDrifting) {
                _isDrifting = value;
                if(onDrift != null) {
                    onDrift(_isDrifting);
                }
            }
        }
    }

    public delegate void OnDie();
    public event OnDie onDie;

    void Start () {
        rigidbody = GetComponent<Rigidbody > ();
        if (Application.isMobilePlatform) {
            rotationStrength = 4f;
        } else {
            rotationStrength = 4f;
        }

        initPosition = this.gameObject.transform.position;
        initRotation = this.gameObject.transform.rotation;
    }

    void FixedUpdate() {
        if (!canMove)
            return;

        //Auto Moving Forward
        MoveForward();

        if (Application.isMobilePlatform)
        {
            // A touch on the left half steers left, otherwise right. h approaches ±1 by 12% of the
            // gap per 0.02 s step (factor 6), and lifting every finger drops it straight to 0.
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).position.x < Screen.width / 2)
                {
                    h = Mathf.Lerp(h, -1, Time.fixedDeltaTime * 6);
                }
                else
                {
                    h = Mathf.Lerp(h, 1, Time.fixedDeltaTime * 6);
                }
            }
            else
            {
                h = 0;
            }
        }
        else
        {
            h = Input.GetAxisRaw("Horizontal");
            // GetAxisRaw gives -1 or 1 for a held key, so this matters only for partial values.
            // For example, h = -0.5 becomes -0.6 at a 0.02 s step (factor 0.2).
            if (h < 0)
            {
                h = Mathf.Lerp(h, -1, Time.fixedDeltaTime * 10);
            }
            else if (h > 0)
            {
                h = Mathf.Lerp(h, 1, Time.fixedDeltaTime * 10);
            }
        }

        Rotate(h);

        isDrifting = CheckDrift();
    }


    void MoveForward() {
        // Force is added only while speed is at or under maxSpeed, so speed hovers near that limit
        // instead of growing.
        if(rigidbody.velocity.magnitude <= maxSpeed) {
             rigidbody.AddForce(this.gameObject.transform.forward * addForce);
        }   
    }

    void Rotate(float direction) {
        // The car turns by direction times rotationStrength degrees per physics step. At full lock
        // with a 0.02 s step, that is 4 × 50 = 200 degrees per second.
        this.transform.Rotate(Vector3.up * direction * rotationStrength);
    }

    bool CheckDrift() {
        float angle = this.gameObject.transform.eulerAngles.y;
        // Yaw from 40 to 140 or from 220 to 320 degrees counts as drifting, which is within 50
        // degrees of the world X axis. Yaw 90 gives true, and yaw 10 or 180 gives false.
        if ((angle <= 320f && angle >= 220f) || (angle >= 40f && angle <= 140f)) {
            return true;
        }
        return false;
    }

    public void Die() {
        canMove = false;

        explosionObject.SetActive(true);

        h = 0;
        // Going through the property raises onDrift(false) if the car dies mid-drift.
        isDrifting = false;

        if (onDie != null) {
            onDie();
        }
    }

    public void Reset()
    {
        explosionObject.SetActive(false);

        canMove = true;
        this.gameObject.transform.position = initPosition;
        this.gameObject.transform.rotation = initRotation;
        // Velocities are zeroed too, otherwise the rigidbody would carry its old momentum from the
        // start point.
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
    }
}
