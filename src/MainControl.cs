/*
 * Drives a 2D player character. Update syncs the grounded flag from the ground sensor and reads
 * input into fields and one-shot flags. FixedUpdate then runs Movement, which consumes those flags
 * to set Rigidbody2D velocity and gravity. Jump and wall-jump requests are stored as flags because
 * button-down input is read per rendered frame, while physics runs on its own step. The Collision
 * component's wall and ground flags choose between grabbing, sliding, walking and flying.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainControl : MonoBehaviour
{
    /// <summary>
    /// Sprint and dash add to this base speed: sprint gives 3 + 3 = 6, dash gives 3 + 10 = 13, and
    /// otherwise the speed is 3.
    /// </summary>
    private float m_baseSpeed = 3.0f;
	private float m_sprintSpeed = 3.0f;
	private float m_dashSpeed = 10.0f;
	public float m_jumpForce = 7.5f;
	private float m_move;
	public Animator m_animator;
	private Rigidbody2D m_body2d;
	private GroundSensor m_groundSensor;
	private float inputX;
	private float inputY;
	private bool m_grounded = false;
	private bool m_jump;
	private bool m_jumpOut;
	private bool m_combatIdle = false;
	private bool m_isDead = false;
	/// <summary>
	/// Refilled to m_maxJump on landing and reduced by both ground jumps and wall jumps; only
	/// ground jumps require it to be above zero.
	/// </summary>
	private int m_jumpsLeft;
	public int m_maxJump = 2;
	private bool m_IamFlying;
	public int side;
    public bool wallGrab;
    public bool wallSlide;
    public bool canMove;
    public bool wallJumped;
	public float slidePower;
    private Collision collision;
    private Vector3 charScale;


    // Use this for initialization
    void Awake ()
	{
		m_body2d = GetComponent<Rigidbody2D>();
		m_groundSensor = transform.Find("GroundSensor").GetComponent<GroundSensor>();
        collision = GetComponent<Collision>();
		charScale = transform.localScale;

	}

	// Update is called once per frame
	void Update ()
	{
		Debug.Log("ground" + m_grounded);
		Debug.Log("sensor" + m_groundSensor.State());
		
		// Just landed
		if(!m_grounded && m_groundSensor.State())
        {
			// Jumps are refilled only on the frame the sensor switches on, so each landing
			// restores them once.
			m_grounded = true;
			m_jumpsLeft = m_maxJump;
			
			
		}

		// Was Grounded but isn't anymore
		if(m_grounded && !m_groundSensor.State())
        {
			m_grounded = false;
        }




		ProcessInput();
		Animate();
    }

	private void FixedUpdate()
	{

		Movement();

    }

	private void ProcessInput()
	{
		// Reads the horizontal and vertical input
		inputX = Input.GetAxis("Horizontal");
		inputY = Input.GetAxis("Vertical");

		//Sprint
		if (Input.GetKey(KeyCode.LeftShift))
		{
			m_animator.SetBool("Walk", true);
			m_move =  (m_baseSpeed + m_sprintSpeed);
		}
		// Dash
		else if (Input.GetKey(KeyCode.LeftControl))
		{
			m_animator.SetBool("Walk", true);
			m_move = (m_baseSpeed + m_dashSpeed);
			
		}
		else
		{
			// Sets movement speed
			m_move = m_baseSpeed;
		}

		//Jump
		if (Input.GetButtonDown("Jump") && m_jumpsLeft > 0 && !wallGrab)
		{
			//Go up
			m_jump = true;
			// Reached only with jumps left and no grab, where the grab state is the previous
			// frame's because grab is read below. The impulse itself is applied in Movement.
			m_animator.SetTrigger("Jump");
			m_animator.SetBool("Land", false);
            
            Debug.Log("Go Jump" + m_jump);
		}

		// Ledge grab

        if (collision.onWall && Input.GetButton("Grab"))
        {
            wallGrab = true;
			wallSlide = false;
			m_animator.SetBool("Cling", true);
			Debug.Log("Grab" + wallGrab);
        }

        // Leaving the wall or releasing Grab ends both the grab and the slide.
        if (!collision.onWall || Input.GetButtonUp("Grab"))
        {

            wallGrab = false;
            wallSlide = false;
			m_animator.SetBool("Cling", false);
            Debug.Log("Grab" + wallGrab);


        }

        // A wall jump needs an active grab while airborne; the push itself is applied in Movement
        // through m_jumpOut.
        if (!collision.onGround && collision.onWall && wallGrab && Input.GetButtonDown("Jump"))
        {
            WallJump();
        }

        if (collision.onGround)
		{
			m_animator.SetBool("Land", true);
			wallJumped = false;
		}


		// Fly
		if (Input.GetKeyDown(KeyCode.F))
		{
			m_IamFlying = !m_IamFlying;
		}
		

	}
	
	private void Animate()
	{
		// Faces left by mirroring the starting scale on x; with no horizontal input the last
		// facing is kept.
		if (inputX > 0)
		{
			transform.localScale = charScale;
		}
		else if (inputX < 0)
		{
			transform.localScale = new Vector3(-charScale.x, charScale.y, charScale.z);
        }
       
	}

    private void Movement()
	{
        if (!m_IamFlying)
        {
			if (m_jump)
            {
				m_animator.SetTrigger("Jump");
				m_animator.SetBool("Land", false);
				m_body2d.velocity = new Vector2(m_body2d.velocity.x,m_jumpForce);
				m_jumpsLeft -= 1;
			}

			if(m_jumpOut)
            {
				wallGrab = false;
				// Pushes away from the wall: on a right wall with m_jumpForce 7.5, the velocity
				// becomes (-7.5, 7.5).
				Vector2 wallDir = collision.onRightWall ? Vector2.left : Vector2.right;
				m_body2d.velocity = new Vector2(wallDir.x * m_jumpForce, m_jumpForce);
				Debug.Log("WallDir =" + wallDir);
				m_jumpsLeft -= 1;
				
            }

			// Both requests are cleared here, so each press applies at most one impulse.
			m_jumpOut = false;
            m_jump = false;



			// Ledge grab!
            if (wallGrab)
            {
				// While grabbing, gravity is off and vertical speed follows input. Climbing up
				// runs at half speed, so at base speed 3 going up is 1.5 and going down is 3.
				m_body2d.gravityScale = 0;
				m_body2d.velocity = new Vector2(m_body2d.velocity.x, 0);

				//Hold up wall
				float speedModifier = inputY > 0 ? .5f : 1;
				
				m_body2d.velocity = new Vector2(m_body2d.velocity.x,inputY * (m_move * speedModifier));
            }
			else
            {
				m_body2d.gravityScale = 3;
			}



			if (collision.onWall && !collision.onGround && !wallGrab)
			{
				wallSlide = true;
				WallSlide();
			}

			if (collision.onWall && collision.onGround)
			{
				wallSlide = false;
			}



			// Skipping horizontal control while canMove is false stops input from overwriting the
			// wall-jump push; a grab also leaves x velocity untouched.
			if (!canMove)
				return;

			if (wallGrab)
				return;

			m_body2d.velocity = new Vector2(inputX * m_move, m_body2d.velocity.y);

			m_animator.SetBool("Walk", false);
			m_animator.SetBool("Fly", false);
		}

		//We're flying!
		else
		{
			m_animator.SetBool("Fly", true);
            // In flight, both axes are set directly from input on each physics step.
            m_body2d.velocity = new Vector2(inputX * m_move, inputY * m_move);
		}


	}

	public void WallSlide()
    {

		m_animator.SetBool("Cling", true);

        if (!canMove)
			return;

		bool pushingWall = false;
		// Horizontal velocity toward the touched wall is dropped and velocity away from it is
		// kept; vertical speed is fixed at -slidePower.
		if ((collision.onRightWall && m_body2d.velocity.x > 0) || (collision.onLeftWall && m_body2d.velocity.x < 0))
			pushingWall = true;

		float push = pushingWall ? 0 : m_body2d.velocity.x;


		m_body2d.velocity = new Vector2(push, -slidePower);
	}

	public void WallJump()
    {
		// Blocks horizontal control for half a second so the wall-jump velocity carries the
		// character away from the wall.
		StartCoroutine(DisableMovement(.5f));

		m_animator.SetTrigger("Jump");
		m_animator.SetBool("Land", false);
        m_jumpOut = true;
        wallJumped = true;

		

	}

	IEnumerator DisableMovement(float time)
	{
		canMove = false;
		yield return new WaitForSeconds(time);
		canMove = true;
	}
}
