/*
 * Enemy and obstacle unit. Objects tagged Enemy get 2 hit points, find the Player-tagged object
 * every frame, and choose by distance to chase, attack or walk back to where they started. Chasing
 * moves the transform directly and stops when either ground probe finds nothing. An Obstacle loses
 * a hit point when a hero attack collider enters its trigger, and is destroyed once its hit points
 * drop below one. Animation goes through the animator's State integer using the file-level
 * CharState enum.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A top-level enum separate from Character.CharState, with values 0, 1 and 2 written to the
/// animator.
/// </summary>
public enum CharState
{
    enemyAnimationPassive,
    enemyAnimationWalk,
    enemyAnimationAttack
}

public class Obstacle : Unit {
    /// <summary>
    /// Only objects tagged Enemy are reset to 2 in Start; others keep their inspector value.
    /// </summary>
    public int hp;
    private CharState State
    {
        get { return (CharState)animator.GetInteger("State"); }
        set { animator.SetInteger("State", (int)value); }
    }
    public float speed = 1f;
    public float distance;
    public float agrDist = 7f;
    public float attackZone = 5f;
    private Vector2 direction = Vector2.zero;
    Rigidbody2D rb;
    private SpriteRenderer sprite;
    private Animator animator;
    private float x;
    private float y;
    private float sy, sx;
    private Transform player;
    private bool isGrounded = false;
    private Vector2 startPoint;
    public void Start()
    {
        if(gameObject.tag=="Enemy")
        {
            hp = 2;
        }
        
        // Assigning to the Vector2 drops z; this is the target RunHome walks back to.
        startPoint = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y);
    }


    private void Update()
    {
        
        // If no object is tagged Player, this line throws.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        Agr();
    }

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();

    }
    public override void ReceiveDamage()
    {
        hp--;
        Debug.Log(hp);
        // With hp 2, the second hit destroys the object, since hp is then 0.
        if (hp<1)
        Destroy(gameObject);
        
    }
    void Agr()
    {
        if (gameObject.tag == "Enemy")
        {
            distance = Vector2.Distance(player.position, transform.position);
            x = player.position.x;
            y = player.position.y;
            if (player.position.x < transform.position.x)
            {
                direction = new Vector2(-1f, 0f);
            }
            else
            {
                direction = new Vector2(1f, 0f);
            }
            // The probes are circles of radius 0.4, one unit below and one unit to each side in
            // local axes. Chasing needs both to touch a collider, so the enemy halts at an edge on
            // either side.
            Collider2D[] right = Physics2D.OverlapCircleAll(transform.position + transform.up * -1 + transform.right, 0.4f);
            Collider2D[] left = Physics2D.OverlapCircleAll(transform.position + transform.up * -1 + transform.right * -1, 0.4f);
            // With the defaults of 7 and 5, a distance of 6 chases, 3 attacks and 9 walks home.
            // Exactly 5 or exactly 7 matches no branch, so the enemy does nothing that frame.
            if ((distance < agrDist) && (distance > attackZone))
            {
                if (right.Length > 0 && left.Length > 0)
                    Run(direction, speed);
            }
            else if (distance < attackZone)
            {
                attack();
            }
            else if (distance > agrDist)
            {
                RunHome(startPoint, speed);
            }
            
        }
    }
    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "attackHero" && target is BoxCollider2D)
        {
            AttackTrigger attackTrigger = target.GetComponent<AttackTrigger>();
            if (attackTrigger)
            {
                StartCoroutine(dmg());
            }
        }
    }
    IEnumerator dmg()
    {
        this.ReceiveDamage();
        // Destroy is deferred, so this impulse still applies in the frame the last hit point is
        // lost.
        rb.AddForce(this.transform.up * 2.0f, ForceMode2D.Impulse);
        yield return new WaitForSeconds(1.0f);

    }
    IEnumerator waitAttack(float time)
    {
        BoxCollider2D hitbox = GameObject.Find("Attack").GetComponent<BoxCollider2D>();
        yield return new WaitForSeconds(time);
    }

    void attack()
    {
        // Attacking here only sets the animation state.
        State = CharState.enemyAnimationAttack;
        StartCoroutine(waitAttack(0.5f));
    }
    void Run(Vector2 direct, float sp)
    {
          State = CharState.enemyAnimationWalk;
        // Moving the transform directly bypasses the rigidbody velocity: at speed 1 and deltaTime
        // 0.02, the enemy moves 0.02 units.
        gameObject.transform.position = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y) + direct * sp * Time.deltaTime;
        // Flipped while moving right, the opposite of Character, which flips while moving left.
        sprite.flipX = direct.x > 0.0F;
         
    }
    void RunHome(Vector2 point, float sp)
    {

        // MoveTowards stops exactly at the home point and never overshoots it.
        transform.position = Vector2.MoveTowards(transform.position, point, sp * Time.deltaTime);
        // Faces the way it walks, as in Run: flipped (facing right) while home lies to the right.
        if (transform.position.x < point.x)
        {
            sprite.flipX = true;
        }
        else
        {
            sprite.flipX = false;

        }
        // The animation check uses only y with exact equality. An enemy walking home at its
        // starting height therefore shows the passive animation while still moving in x.
        if (transform.position.y == point.y) State = CharState.enemyAnimationPassive;
        else State = CharState.enemyAnimationWalk;
    }
    private void CheckGround()
    {

        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, 0.4f);
        // As in Character, grounded needs more than one overlapping collider, here within a radius
        // of 0.4.
        this.isGrounded = colliders.Length > 1;

    }
}
