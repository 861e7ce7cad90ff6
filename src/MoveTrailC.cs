/*
 * Moves a projectile along x, with direction and speed scaled by its x scale, removes it about a
 * second later, and deals 20 damage to BossAI objects it hits.
 */
using UnityEngine;

public class MoveTrailC : MonoBehaviour
{
    public int moveSpeed = 13;

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.right * transform.localScale.x * Time.deltaTime * moveSpeed);
        Destroy(gameObject, 1f);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<BossAI>())
        {
            other.GetComponent<BossAI>().takeDamage(20);
        }
    }
}
