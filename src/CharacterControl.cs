/*
 * Handles a character being hit by the player. When the player's collider enters its trigger
 * during GameStatus.Play, it plays a randomly pitched sound, stops its hopping, tilts and flattens
 * itself, shows blood, reports to GameController.ZombieDied and raises onDie. Start records the
 * transform so that Reset can put the character back and re-arm it for reuse.
 */
using UnityEngine;

public class CharacterControl : MonoBehaviour {

    public ParticleSystem bloodParticleSystem;
    

    public CharacterMovement characterMovement;

    public BoxCollider boxColliderTrigger;

    public delegate void OnDie();
    public event OnDie onDie;

    private AudioSource audioSource;

    private GameObject zombieSquashContainer;
    private bool hasStarted;

    private Vector3 initPosition;
    private Vector3 initLocalPosition;
    private Vector3 initLocalScale;
    private Quaternion initRotation;
    private GameObject initParent;

    void Awake() {
        // Fetched in Awake so that CharacterMovement and the audio source exist before Start and
        // any trigger callback.
        characterMovement = GetComponent<CharacterMovement > ();
        audioSource = GetComponent<AudioSource > ();
    }

    void Start()
    {
        // Reset checks this flag because the initial values below exist only once Start has run.
        hasStarted = true;
        bloodParticleSystem.gameObject.SetActive(false);
        SetInitValues();
        CapsuleCollider playerCollider = GameObject.FindGameObjectWithTag(Keys.PLAYER_TAG).GetComponent<CapsuleCollider>();
        // Physical contact with the player's capsule is turned off so the character does not block
        // it. The hit is detected through OnTriggerEnter instead.
        Physics.IgnoreCollision(playerCollider, GetComponent<Collider>());
    }

    void SetInitValues()
    {
        initPosition = this.gameObject.transform.position;
        initLocalPosition = this.gameObject.transform.localPosition;
        initRotation = this.gameObject.transform.rotation;
        initLocalScale = this.gameObject.transform.localScale;
        initParent = this.gameObject.transform.parent.gameObject;

    }

    void OnTriggerEnter(Collider collider)
    {
        if(collider.gameObject.tag == Keys.PLAYER_TAG)  {
            if(GameController.gameStatus != GameController.GameStatus.Play) {
                return;
            }

            Die(collider);
            if (onDie != null)
            {
                onDie();
            }
        }
    }

    void Die(Collider collider) {
        // Disabling the trigger first keeps a second overlap from killing the character again
        // before Reset.
        boxColliderTrigger.enabled = false;

        audioSource.pitch = Random.Range(0.8f, 1.5f);
        audioSource.Play();


        characterMovement.canMove = false;
        // The character tilts so its up axis points away from the player's position, making it
        // fall away from the impact.
        Vector3 dir = (this.gameObject.transform.position - collider.gameObject.transform.position).normalized;
        Quaternion fromTo = Quaternion.FromToRotation(this.gameObject.transform.up, dir) * this.gameObject.transform.rotation;
        this.gameObject.transform.rotation = fromTo;

        bloodParticleSystem.transform.rotation = Random.rotation;
        bloodParticleSystem.gameObject.SetActive(true);

        // The character is moved under a fresh container whose y scale is 0.1, which squashes it
        // to a tenth of its height without changing its own scale. The container is then placed at
        // height 0.25.
        zombieSquashContainer = new GameObject("ZombieSquashContainer");
        zombieSquashContainer.transform.parent = this.gameObject.transform.parent;
        this.gameObject.transform.parent = zombieSquashContainer.transform;
        zombieSquashContainer.transform.localScale = new Vector3(1f, 0.1f, 1f);


        Vector3 pos = new Vector3(zombieSquashContainer.transform.position.x,0.25f, zombieSquashContainer.transform.position.z);
        zombieSquashContainer.transform.position = pos;

        GameController.ZombieDied();
    }

    public void Reset()
    {
        if (!hasStarted)
            return;
    
        bloodParticleSystem.gameObject.SetActive(false);

        // Puts back the pose recorded in Start, then re-enables hopping and the trigger so the
        // character can be hit again.
        this.gameObject.transform.position = initPosition;
        this.gameObject.transform.localPosition = initLocalPosition;
        this.gameObject.transform.localScale = initLocalScale;
        this.gameObject.transform.rotation = initRotation;

        characterMovement.canMove = true;
        boxColliderTrigger.enabled = true;
    }
}
