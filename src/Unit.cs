/*
 * Base for damageable objects: by default, any damage destroys the object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Unit : MonoBehaviour
{
    public virtual void ReceiveDamage()
    {
        this.Die();
    }

    public virtual void Die()
    {
        Destroy(gameObject);

    }

}
