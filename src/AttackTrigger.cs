/*
 * Empty marker component; other scripts check attack colliders for it.
 */
using UnityEngine;

public class AttackTrigger : MonoBehaviour {

    void Start () {
        
    }
    void Update () {
    
    }
}
