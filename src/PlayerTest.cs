/*
 * Holds the player's move speed and health; each takeDamage call removes one point, and once
 * health is zero or below, Update reloads the active scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerTest : MonoBehaviour
{
    public float speed;
    private Rigidbody2D rgbd;
    private Collider2D box;
    public int maxHP;
    private int currentHP;

    void Start()
    {
        currentHP = maxHP;
        rgbd = GetComponent<Rigidbody2D>();
        box = GetComponent<Collider2D>();

    }

    // Update is called once per frame
    void Update()
    {
        if (currentHP <= 0)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);

        }
    }

    public void takeDamage()
    {
        currentHP--;
    }

}
