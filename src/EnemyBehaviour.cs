/*
 * Runs a small ground enemy as a state machine each physics step. It starts Idle, switches to
 * Wander on the next step, then walks left or right at speed and keeps its vertical velocity, so
 * gravity still acts. Two raycasts from GroudDetection decide when to turn: a downward probe that
 * finds no floor within distance, or a short sideways probe that hits something. Chase and Attack
 * do nothing, and nothing here switches into them.
 */
using UnityEngine;

public class EnemyBehaviour : MonoBehaviour
{
    public GameObject player;
    public Collider2D scanCollider;

    public float speed;
    public float distance = 50.0f;
    public Transform GroudDetection;
    private bool movingRight = true;

    private Rigidbody2D rb;

    private enum EnemyState
    {
        Idle,
        Wander,
        Chase,
        Attack
    };

    private EnemyState _enemyState;

    // Start is called before the first frame update
    void Start()
    {
        _enemyState = EnemyState.Idle;
        rb = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Called by ChildCollider when a child collides; it only logs.
    /// </summary>
    public void CollisionDetected(ChildCollider childScript)
    {
        Debug.Log("child collided");
    }

    void FixedUpdate()
    {
        switch (_enemyState)
        {
            case EnemyState.Idle:
            _enemyState = EnemyState.Wander;
            break;
            case EnemyState.Wander:

            Vector2 direction = Vector2.zero;

            if(movingRight)
                direction = Vector2.right;
            else
                direction = Vector2.left;

            rb.velocity = new Vector2(direction.x * speed , rb.velocity.y);

            RaycastHit2D groundInfo = Physics2D.Raycast(GroudDetection.position, Vector2.down, distance);
            RaycastHit2D bounceInfo = Physics2D.Raycast(GroudDetection.position, direction, 1);

            // The sideways probe that decides a bounce is 0.1 units long and points the way the
            // enemy walks.
            if (movingRight == false)
            {
                bounceInfo = Physics2D.Raycast(GroudDetection.position, Vector2.left, 0.1f); 
            }
            else
            {
                bounceInfo = Physics2D.Raycast(GroudDetection.position, Vector2.right, 0.1f);  

            }

            // A turn sets localScale x to -1 or 1 to mirror the enemy. If the floor ends and a
            // wall is hit in the same step, both checks flip it, so the enemy keeps its direction.
            if (groundInfo.collider == false)
            {
                if(movingRight)
                    {
                        movingRight = false;
                        transform.localScale = new Vector3(-1, 1, 1);
                    }
                else
                    {
                        movingRight = true;
                        transform.localScale = new Vector3(1, 1, 1);
                    }
            }

            if(bounceInfo.collider == true)
                {
                    if(movingRight)
                    {
                        movingRight = false;
                        transform.localScale = new Vector3(-1, 1, 1);
                    }
                    else
                    {
                        movingRight = true;
                        transform.localScale = new Vector3(1, 1, 1);
                    }
                }


            break;
            case EnemyState.Chase:
            
            break;
            case EnemyState.Attack:
            
            break;
            default:
            _enemyState = EnemyState.Wander;
            break;
        }
    }
}
