/*
 * A kill zone: a hero entering it respawns, and any other object whose collider enters is
 * destroyed.
 */
using UnityEngine;

public class DEADZONE : MonoBehaviour {

    public void OnTriggerEnter2D(Collider2D collider)
    {
        Character hero = collider.GetComponent<Character>();
        if (hero != null)
            hero.DieSpawn();
        else
            Destroy(collider.gameObject);
    }
}
