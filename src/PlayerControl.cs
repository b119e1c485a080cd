/*
 * Drives the player each physics step: it steers a Rigidbody, handles jumping and attacking, and
 * sets a use flag that other objects poll through isActionUse. PC holds the latest instance as a
 * static, so doors, carts and sockets can reach the player. An attack opens a short window in
 * which the first enemy touched in the trigger takes one point of damage, which also closes the
 * window.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {
    public static PlayerControl PC;

    public bool canJump = false;
    public bool canWalkOnThorn = false;
    public float jumpHeight = 5.0f;
    public float walkOnThornFactor = 0.2f;
    public float maxSpeed = 0;
    bool bAttacking = false;
    float timeAttack = 0;

    public float attackDelay = 1.0f;
    public float attackDelayActive = 0.3f;
    public GameObject goWeaponFx;

    public EnemyControl lastEnemy;
    public CAttributes finalAttribs;
    public CAttributes curAttribs;
    public CAttributes baseAttribs;

    /// <summary>
    /// Refreshed each physics step and read by the OnTriggerStay handlers of other objects.
    /// </summary>
    bool actionUse = false;

    void Awake()
    {
        PC = this;
    }

	// Use this for initialization
	void Start () {
        PC = this;
        // Start overwrites the base stats. Because CAttributes is a class, curAttribs then refers
        // to the same object as baseAttribs, and a change to one shows in the other.
        baseAttribs.health = 14;
        baseAttribs.damage = 3;
        baseAttribs.shield = 0;
        curAttribs = baseAttribs;

        // The ray reaches just past the collider's bottom: half its height plus 0.1.
        fHeightDist = GetComponent<Collider>().bounds.extents.y + 0.1f;

    }
    bool bOnGround = false;
    float fHeightDist;

    bool IsGrounded()
    {
        return Physics.Raycast(transform.position, Vector3.down, fHeightDist);
    }



    public bool isActionUse() { return actionUse; }

    void FixedUpdate()
    {
        actionUse = Input.GetKeyDown (KeyCode.E);
        if (actionUse)
            GetComponent<Inventory>().UseSelectedItem(this);
        
        finalAttribs = curAttribs;
 
        float hAxis = Input.GetAxis("Horizontal");
        float vAxis = Input.GetAxis("Vertical");

        Vector3 direction = new Vector3(hAxis, 0, vAxis);

        // Normalized so diagonal input is no faster. Each step then adds up to maxSpeed to the
        // velocity and clamps each horizontal axis to plus or minus maxSpeed.
        direction.Normalize();

        direction *= maxSpeed;

        Vector3 vel = GetComponent<Rigidbody>().velocity;
        vel.x = Mathf.Clamp(vel.x + direction.x, -maxSpeed, maxSpeed);
        vel.z = Mathf.Clamp(vel.z + direction.z, -maxSpeed, maxSpeed);
        // Points the transform's forward opposite to the direction of travel.
        transform.LookAt(transform.position - direction, Vector3.up);

        // Clears the attack flag once the active window after an attack is over.
        if (Time.time > (attackDelayActive + timeAttack))
            bAttacking = false;

        // A new attack needs attackDelay seconds since the last one. With 1.0 and 0.3, the weapon
        // effect shows for 0.3 s and the next attack can start after 1 s.
        if (Input.GetAxis("Fire1") > 0 && (Time.time > attackDelay + timeAttack))
        {
            timeAttack = Time.time;
            bAttacking = true;
        }
        bOnGround = IsGrounded();

        if (canJump && bOnGround && Input.GetButton("Jump"))
        {
            // Speed needed to reach jumpHeight against gravity, v = sqrt(2gh). For example, height
            // 5 with g 9.81 gives about 9.9. Horizontal speed is halved on takeoff.
            vel.y = Mathf.Sqrt(2 * jumpHeight * Mathf.Abs(Physics.gravity.y));
            vel.x = vel.x * 0.5f;
            vel.z = vel.z * 0.5f;
            bOnGround= false;
        }

        GetComponent<Rigidbody>().velocity = vel;

        goWeaponFx.SetActive(bAttacking);
    }

    void OnTriggerStay(Collider collider)
    {
        if(bAttacking && collider.CompareTag("Enemy"))
        {
            EnemyControl enemy = collider.GetComponent<EnemyControl>();
            enemy.Damage();
            lastEnemy = enemy;
            bAttacking = false;
        }
    }
}
