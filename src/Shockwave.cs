/*
 * Moves a projectile along its local x, speeding up by _accSpeed per second until it reaches
 * _maxSpeed. shootImpact sets its side and lifetime, and touching a PlayerTest deals one damage
 * and destroys it.
 */
using UnityEngine;

public class Shockwave : MonoBehaviour
{
    public float _accSpeed = 1f;
    public float _maxSpeed;
    private int _direction;
    private float _currentSpeed;

    public void shootImpact(int direction = 1, float duration = 1.0f)
    {
        // A direction of -1 mirrors the sprite; _direction flips the movement separately.
        transform.localScale = new Vector3(direction, 1, 1);
        _direction = direction;
        Destroy(gameObject, duration);
    }

    private void Update()
    {
        if (_currentSpeed < _maxSpeed)
        {
            _currentSpeed = _currentSpeed + Time.deltaTime * _accSpeed;
        }
        else
        {
            _currentSpeed = _maxSpeed;
        }
        transform.Translate(new Vector3(_currentSpeed * _direction * Time.deltaTime, 0, 0));
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        PlayerTest pt = other.GetComponent<PlayerTest>();
        if (pt)
        {
            pt.takeDamage();
            Destroy(gameObject);
        }
    }
}
