using UnityEngine;

/// <summary>
/// Checks ground at the feet and walls at both sides with small circles against groundLayer, each frame.
/// </summary>
public class Collision : MonoBehaviour
{
    public LayerMask groundLayer;
    public float collisionRadius = 0.1f;
    public Vector2 bottomOffset, rightOffset, leftOffset;

    public bool onGround;
    public bool onWall;
    public bool onRightWall;
    public bool onLeftWall;

    void Update()
    {
        Vector2 position = transform.position;
        onGround = Physics2D.OverlapCircle(position + bottomOffset, collisionRadius, groundLayer);
        onRightWall = Physics2D.OverlapCircle(position + rightOffset, collisionRadius, groundLayer);
        onLeftWall = Physics2D.OverlapCircle(position + leftOffset, collisionRadius, groundLayer);
        onWall = onRightWall || onLeftWall;
    }
}
