/*
 * Each LateUpdate moves the camera toward the player's x and y, keeping its own z, at the player's
 * speed. Within one unit it moves at speedPercent of that speed: speed 10 and 80 give 8 units per
 * second.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    public PlayerTest player;
    public float speedPercent = 80;
    void LateUpdate()
    {
        Vector3 playerTransform = new Vector3(player.transform.position.x, player.transform.position.y, transform.position.z);

        if (Vector3.Distance(transform.position, playerTransform) < 1)
        {
            transform.position = Vector3.MoveTowards(transform.position, playerTransform, (player.speed * (speedPercent / 100)) * Time.deltaTime);
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, playerTransform, player.speed * Time.deltaTime);
        }
    }
}
