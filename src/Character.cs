/*
 * Player controller: Update reads input each frame to walk, sprint, jump, melee and quit, and
 * writes the animation state into the animator's State integer. Melee enables a box collider on
 * the scene object named AT, places it beside the player, and disables it when Fire1 is released.
 * FixedUpdate runs the ground check that gates the walking animation and jumping. Lives are kept
 * in the shared Data.live. Damage from enemy attack colliders lowers them and, once they drop
 * below zero, returns the player to the spawn point, which checkpoints move.
 */
using UnityEngine;
using System.Collections;
public class Character : Unit
{
    public enum CharState
    {
        Idle,
        HeroWalk,
        Attack
    }
    /// <summary>
    /// The animator stores the state as an integer: Idle is 0, HeroWalk 1 and Attack 2. Reordering
    /// the enum changes which animator transitions fire.
    /// </summary>
    private CharState State
    {
        get { return (CharState)animator.GetInteger("State"); }
        set { animator.SetInteger("State", (int)value); }
    }
    
    [SerializeField] private float speed = 3.0F;
    [SerializeField] private float jumpForce = 15.0f;
    /// <summary>
    /// Start overwrites both spawn values with the starting position, so inspector values do not
    /// survive.
    /// </summary>
    [SerializeField] private float spawnX;
    [SerializeField] private float spawnY;
    private bool isGrounded = false;
    private Bullet bullet;
    private Rigidbody2D rigidbody;
    private Animator animator;
    private SpriteRenderer sprite;
    private Vector3 direction = Vector3.zero;
    private void Start()
    {
        spawnX = transform.position.x;
        spawnY = transform.position.y;
        
    }
    
    private void Awake()
    {
        // Every Character that wakes resets the shared life count to 5.
        Data.live = 5;
        rigidbody = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        sprite = GetComponentInChildren<SpriteRenderer>();
        bullet = Resources.Load<Bullet>("Bullet");
    }
    private void FixedUpdate()
    {
        CheckGround();
    }
    private void LateUpdate()
    { 
    }
    private void Update()
    {
        if (Input.GetButtonUp("Fire1"))
        {
            BoxCollider2D hitbox = GameObject.Find("AT").GetComponent<BoxCollider2D>();
            hitbox.enabled = false;
        }
        if (Input.GetKeyDown(KeyCode.Escape) ) { 
            Escape();
        }
        // Later calls in this frame can overwrite Idle, and the last write wins. MeleeAttack runs
        // after Run's HeroWalk, so attacking while walking shows Attack.
        if (isGrounded) State = CharState.Idle;
        if (Input.GetButton("Fire1"))
        {
           MeleeAttack();
        }
        if (Input.GetButton("Horizontal")){
           Run();
           }
        if (isGrounded && Input.GetButtonDown("Jump")) Jump();
     
    }
    void MeleeAttack()
    {
            State = CharState.Attack;
            BoxCollider2D hitbox = GameObject.Find("AT").GetComponent<BoxCollider2D>();
            hitbox.enabled = true;
            // direction.x is set only in Run, so the hitbox goes on the side of the last
            // horizontal input. Before any movement it goes on the right, 2 units plus deltaTime
            // from the player.
            if (direction.x < 0f)
                hitbox.transform.position = new Vector3(transform.position.x - 2f - Time.deltaTime, transform.position.y);
            else
                hitbox.transform.position = new Vector3(transform.position.x + 2f + Time.deltaTime, transform.position.y);
    }
    private void Run()
    {
        direction.x = Input.GetAxis("Horizontal");
        // With axis 1, speed 3 and deltaTime 0.02, the player moves 0.06 units. Holding LShift
        // adds 0.072 more, for 2.2 times the normal speed.
        transform.position += direction * speed * Time.deltaTime;
        sprite.flipX = direction.x < 0.0F;
        BoxCollider2D hitbox = GameObject.Find("AT").GetComponent<BoxCollider2D>();
        if (isGrounded) State = CharState.HeroWalk;
        if (Input.GetButton("Fire1"))
        {
            MeleeAttack();
        }
        if (Input.GetButton("LShift"))
        {
            transform.position += direction * speed * 1.2f * Time.deltaTime;
        }
    }

    public void Escape()
    {
        Application.Quit();
    }
    private void Jump()
    {
        rigidbody.AddForce(transform.up * this.jumpForce, ForceMode2D.Impulse);
    }
    public override void ReceiveDamage()
    {
        Data.live -= 1;
        // Zeroing the velocity first makes the knock-back the same height whatever the player's
        // current fall speed.
        rigidbody.velocity = Vector3.zero;
        rigidbody.AddForce(transform.up * 8.0f, ForceMode2D.Impulse);
        // Starting from 5, the sixth hit takes lives to -1 and triggers the respawn.
        if (Data.live < 0) DieSpawn();

    }
    public void DieSpawn()
    {
        // Only x and y return to the spawn point; z is kept.
        this.gameObject.transform.position = new Vector3(spawnX, spawnY, transform.position.z);
        Data.live = 5;
    }

    private void CheckGround()
    {

        // Grounded needs at least two colliders within 0.2 of the pivot. OverlapCircleAll also
        // returns the player's own collider if that collider covers the pivot.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, 0.2f);
        this.isGrounded = colliders.Length > 1;
        if (!this.isGrounded) State = CharState.Idle;
    }
    IEnumerator dmg()
    {
        // The damage applies at once; the wait only follows it.
        ReceiveDamage();
        yield return new WaitForSeconds(1.0f);
    
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name=="checkPoint")
        {
            // The respawn point becomes the player's own position at contact, not the checkpoint's
            // position.
            spawnX = transform.position.x;
            spawnY = transform.position.y;
        }
        // Damage needs all three: a box collider, the attackEnemy tag and an AttackTrigger
        // component.
        if (other is BoxCollider2D && other.tag == "attackEnemy")
        {
            AttackTrigger attackTrigger = other.GetComponent<AttackTrigger>();
            if (attackTrigger)
            {
                StartCoroutine(dmg());
            }
        }
    }

}
