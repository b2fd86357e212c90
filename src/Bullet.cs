/*
 * A projectile that flies each frame along the direction set through Direction. It deals one hit
 * to the first Obstacle whose box collider it enters, then removes itself. If it hits nothing, it
 * expires after 1.4 seconds.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
    public Vector3 Direction { set { direction = value; } }

    private float speed = 10f;
    private Vector3 direction;
    private SpriteRenderer sprite;
    
    private void Awake()
    {
        sprite = GetComponentInChildren<SpriteRenderer>();
    }
    
    private void Start()
    {
        // The bullet's lifetime starts when it spawns, whether or not it ever hits anything.
        Destroy(gameObject, 1.4f);
    }
    
    private void Update()
    {
        // Moving toward position plus direction covers at most speed times deltaTime per frame: at
        // speed 10 and 0.02 s that is 0.2 units. A zero direction, the value before Direction is
        // set, leaves the bullet still.
        transform.position = Vector3.MoveTowards(transform.position, transform.position + direction, speed * Time.deltaTime);
    }
    
    public void OnTriggerEnter2D(Collider2D collider)
    {
        Obstacle enemy = collider.GetComponent<Obstacle>();
        if (enemy != null)
            if (collider is BoxCollider2D){
                enemy.ReceiveDamage();
                Destroy(gameObject);
            }
    }
}
