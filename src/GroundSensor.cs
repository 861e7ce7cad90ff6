/*
 * Counts trigger contacts to tell whether its owner touches ground. State is true while the count
 * is above zero, except during a Disable window, which Update counts down each frame.
 */
using UnityEngine;

public class GroundSensor : MonoBehaviour {

    private int m_ColCount;
    private float m_DisableTimer;

    private void OnEnable()
    {
        m_ColCount = 0;
    }

    public bool State()
    {
        if (m_DisableTimer > 0)
            return false;
        return m_ColCount > 0;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        m_ColCount++;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        m_ColCount--;
    }

	private void Update()
	{
        m_DisableTimer -= Time.deltaTime;
	}

    public void Disable(float duration)
    {
        m_DisableTimer = duration;
    }
}
