/*
 * Fires a grappling hook toward the mouse when G is pressed and pulls the object in on a
 * DistanceJoint2D. A hit on mask within distance that has a Rigidbody2D turns on the joint at the
 * hit point and draws a line. Each frame after that, the joint length shrinks until it reaches 1,
 * and releasing G drops the hook.
 */
using UnityEngine;

public class Grapping : MonoBehaviour
{
    private DistanceJoint2D joint;
    private Vector3 targetPosition;
    private RaycastHit2D hit;

    public Animator m_animator;
    public float distance = 1f;
    public LineRenderer line;
    public LayerMask mask;
    private float step = 0.035f;

    void Start()
    {
        joint = GetComponent<DistanceJoint2D>();
        joint.enabled = false;
        line.enabled = false;
    }

    void Update()
    {
        // The length shrinks by a fixed step each frame, so the reel speed depends on frame rate:
        // 0.035 at 60 fps is about 2.1 units per second. This runs whether or not the joint is
        // enabled.
        if (joint.distance > 1f)
        {
            joint.distance -= step;
        }
        else
        {
            line.enabled = false;
            joint.enabled = false;
        }

        if (Input.GetKeyDown(KeyCode.G))
        {
            targetPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            
            m_animator.SetTrigger("GrapHook");
            // Set to z 0 so the aim direction stays in the 2D plane.
            targetPosition.z = 0;


            hit = Physics2D.Raycast(transform.position, (targetPosition - transform.position).normalized, distance, mask);

            if (hit.collider != null && hit.collider.gameObject.GetComponent<Rigidbody2D>() != null)
            {
                Debug.Log(hit.point);

                joint.enabled = true;
                joint.connectedBody = hit.collider.gameObject.GetComponent<Rigidbody2D>();
                joint.connectedAnchor = hit.point - new Vector2(hit.collider.transform.position.x, hit.collider.transform.position.y);
                joint.distance = Vector2.Distance(transform.position, hit.point);
                line.enabled = true;
                line.SetPosition(0, transform.position);
                line.SetPosition(1, hit.point);
            }
        }
        if (Input.GetKey(KeyCode.G))
        {
            line.SetPosition(0, transform.position);
        }
        if (Input.GetKeyUp(KeyCode.G))
        {
            joint.enabled = false;
            line.enabled = false;
            m_animator.SetBool("GrapHook", false);
        }
    }
}
