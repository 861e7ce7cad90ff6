/*
 * Reads the player's combat input: a melee swing on Fire1, and a beam on a set key whose hold time
 * picks a normal or charged shot. All attacks share one cooldown, nextAttackTime, set to now plus
 * 1/attackRate, so attackRate 2 allows an attack every 0.5 s. Each beam spawns its trail prefab
 * only after a delay, through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CombatControl : MonoBehaviour
{
    public Animator m_animator;
    public int attackDamage = 10;
    public LayerMask enemyLayers;

    public Transform attackPoint;
    public float attackRange = 0.5f;

    private float nextAttackTime = 0f;
    public float attackRate = 2f;

    public Transform forcePoint;
    public float fireRange = 1.5f;
    public int forceDamage = 10;
    public Transform bulletTrailN;
    public Transform forceCTrail;

    public KeyCode chargeForce;
    public LayerMask notToHit;
    public float forceC;

    void Update()
    {
        ProcessInput();
    }

    void ProcessInput()
    {
        if (Time.time >= nextAttackTime)
        {
            if (Input.GetButtonDown("Fire1"))
            {
                meleeAttack();
                nextAttackTime = Time.time + 1f / attackRate;
            }
            // Charge only builds while the cooldown is over; holding during the cooldown adds
            // nothing.
            if (Input.GetKey(chargeForce))
            {
                forceC += Time.deltaTime;
            }
            // A charge of exactly 1.5 s matches neither branch, so nothing fires and forceC
            // carries into the next hold.
            if (Input.GetKeyUp(chargeForce) && forceC > 1.5)
            {
                m_animator.SetTrigger("BeamC");
                shootForceC();
                nextAttackTime = Time.time + 1f / attackRate;
                forceC = 0;

            }
            else if (Input.GetKeyUp(chargeForce) && forceC < 1.5)
            {
                m_animator.SetTrigger("BeamN");
                shootForce();
                nextAttackTime = Time.time + 1f / attackRate;
                forceC = 0;

            }
        }
        // A release during the cooldown fires nothing but still ends the charge.
        else if (Input.GetKeyUp(chargeForce))
        {
            forceC = 0;
        }
    }

    void meleeAttack()
    {
        m_animator.SetTrigger("Melee");
        // Collects colliders on enemyLayers within attackRange of attackPoint.
        Collider2D[] hitEnemies = Physics2D.OverlapCircleAll(attackPoint.position, attackRange, enemyLayers);
    }

    void shootForce()
    {
        Debug.Log("Fire Test");
        StartCoroutine(Effect(1.5f));
    }

    void shootForceC()
    {
        Debug.Log("Charge Fire Test");
        StartCoroutine(Effect2(1.8f));
    }

    IEnumerator Effect(float time)
    {
        yield return new WaitForSeconds(time);

        Transform trail = Instantiate(bulletTrailN, attackPoint.position, attackPoint.rotation);
        // Copying the player's scale mirrors the trail when the player is flipped.
        trail.localScale = transform.localScale;
    }

    IEnumerator Effect2(float time)
    {
        yield return new WaitForSeconds(time);
        Transform trail = Instantiate(forceCTrail, attackPoint.position, attackPoint.rotation);
        trail.localScale = transform.localScale;
    }
}
