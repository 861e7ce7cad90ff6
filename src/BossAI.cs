/*
 * Drives a boss that turns to face the player and, after a fixed wait, starts one of three attacks
 * chosen at random. Update handles death, finds the player, flips the sprite and runs the wait
 * timer. The attack methods only set an animator trigger and show a text object. The spawn methods
 * create Shockwave prefabs at points on the player's side and launch them. _Action and _delay are
 * shared with startAction and endAction: while _Action is set, the timer does not advance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class BossAI : MonoBehaviour
{
    public int _maxHP = 50;
    /// <summary>
    /// Replaced by _maxHP in Start.
    /// </summary>
    private int _currentHP = 100;
    public float _delayBetweenAction = 5.0f;

    public float _speechTimer;
    /// <summary>
    /// Counts seconds toward _delayBetweenAction; an attack is picked when it reaches that value.
    /// </summary>
    public float _delay; //action time
    public PlayerTest player;
    public GameObject _shockwave;
    public bool _Action;
    public SpriteRenderer _sr;
    public Animator _anim;
    public Transform upright;
    public Transform downright;
    public Transform upleft;
    public Transform downleft;
    public List<Transform> leftSpray;
    public List<Transform> rightSpray;
    private bool isDead;
    public GameObject _bullet;

    public GameObject dieText;
    public GameObject cantRunText;
    public GameObject killYouText;

    /// <summary>
    /// 1 when the player is right of the boss, -1 otherwise; it picks the spawn points and the
    /// Shockwave travel direction.
    /// </summary>
    private int direction = 1;

    void Start()
    {
        _currentHP = _maxHP;
    }

    private void Update()
    {
        if (_currentHP <= 0)
        {
            // isDead makes the death trigger fire only once, and the return stops a dead boss from
            // turning or attacking.
            if (isDead == false)
            {
                _anim.SetTrigger("died");
                isDead = true;
            } 
            return;

        }

        //Find Player
        if (!player)
        {
            player = FindObjectOfType<PlayerTest>();
            if (!player)
            {
                return;
            }
        }

        // Equal x counts as left.
        direction = player.transform.position.x > transform.position.x ? 1 : -1; //shorthand if

        //vérifier dans quelle direction le joueur se trouve 
        //et orienter le boss
        if (direction == 1)
        {
            _sr.flipX = true;
        }
        else
        {
            _sr.flipX = false;
        }

        // The timer only grows while no attack is running; with _delayBetweenAction 5 at 60 fps it
        // takes about 300 frames.
        if (_Action == false && _delay < _delayBetweenAction)
        {
            _delay += Time.deltaTime;
        }
        // Setting _Action here freezes the timer until endAction clears it; startAction also sets
        // it and restarts the count.
        if (_delay >= _delayBetweenAction)
        {
            randomAction();
            _delay = 0;

            _Action = true;


        }
    }

    private void ShootBulletUp()
    {
        // Launches from the upper point on the player's side with a 0.25 s lifetime instead of the
        // 1 s default.
        Transform t = direction == 1 ? upright : upleft;
        GameObject b = Instantiate(_shockwave, t.position, Quaternion.identity); // b contient le gameobject instancier (type GameObject)
        Shockwave script = b.GetComponent<Shockwave>();
        script.shootImpact(direction, 0.25f);
    }

    private void ShootBulletDown()
    {
        Transform t = direction == 1 ? downright : downleft;
        GameObject b = Instantiate(_shockwave, t.position, Quaternion.identity);
        Shockwave script = b.GetComponent<Shockwave>();
        script.shootImpact(direction);
    }

    public void randomAction()
    {
        // The int upper bound is exclusive, so rnd is 0, 1 or 2 with equal odds.
        int rnd = UnityEngine.Random.Range(0, 3);

        switch (rnd)
        {
            //Spray Shot Action
            case 0:
                SprayShot();
                break;

                //Shot Action
            case 1:
                Shot();
                break;

                //shockwave action
            case 2:
                Shockwave();
                break;
        }
    }

    /// <summary>
    /// The attack methods only set a trigger and show a text object; no projectile is spawned here.
    /// </summary>
    void SprayShot()
    {
        _anim.SetTrigger("SprayShot");
        cantRunText.SetActive(true);
    }

    void spray(int value)
    {
        // value indexes the spray points for the player's side and must be below that list's
        // count. The bullet takes that point's rotation and flies with the default direction and a
        // 1 s life.
        List<Transform> l = direction == 1 ? rightSpray : leftSpray;
        GameObject b = Instantiate(_bullet, l[value].position, l[value].rotation); //b stocke les valeurs de l
        Shockwave script = b.GetComponent<Shockwave>();
        script.shootImpact();
    }

    void Shot()
    {
        _anim.SetTrigger("Shoot");
        killYouText.SetActive(true);
    }

    void Shockwave()
    {
        _anim.SetTrigger("Smash");
        dieText.SetActive(true);
    }

    void Ultimate()
    {
        _anim.SetBool("Ultimate", true);
    }

    public void startAction()
    {
        _Action = true;
        _delay = 0;
    }

    public void endAction()
    {
        _Action = false;
    }

    private void ShootShockwave()
    {
        Transform t = direction == 1 ? downright : downleft;
        GameObject b = Instantiate(_shockwave, t.position, Quaternion.identity);
        Shockwave script = b.GetComponent<Shockwave>();
        script.shootImpact(direction);
    }

    public void takeDamage(int amount)
    {
        // There is no clamp, so HP can go below zero; the next Update treats any value at or below
        // zero as death.
        _currentHP -= amount;
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
    }
}
