/*
 * Passes its 2D collisions to the EnemyBehaviour on its parent.
 */
using UnityEngine;

public class ChildCollider : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        transform.parent.GetComponent<EnemyBehaviour>().CollisionDetected(this);
    }
}
