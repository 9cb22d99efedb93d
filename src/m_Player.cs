/*
 * Moves the player between two walls on the x axis only. It stays pinned to a wall until input
 * makes it jump, is then pushed toward the other side, and snaps to that wall when it arrives.
 * Force and top speed scale with game speed and screen width. Touching spikes ends the game.
 */
using UnityEngine;

public class m_Player : MonoBehaviour {

    public const float mu = 1;
    public const float wallWidth = 0.64f;
    public const float playerWidth = 0.64f;
    public const float eps = 0.1f;

    public bool goingLeft = true;
    public bool jumped;
    public float wallDistance;
    public float xForce;
    public float speed;
    public float maxVel;
    public float maxDistance;
    public PlayerGraphics graphics;
    private float xspeed;
    public Color playerColor = gameLogic.playerColor;

	// Use this for initialization
	void Start () {
        speed = 8;
        xForce = 68;
		maxVel = 15;
        fixLeft();
        graphics = GetComponentInChildren<PlayerGraphics>();
	}
	
	// Update is called once per frame
	void Update () {
        // coeff uses the wall distance from the previous frame, read before the field is
        // refreshed.
        float coeff = wallDistance / gameLogic.DefaultWallDistance;
        wallDistance = gameLogic.wallDistance;
        // Example: a wall distance of 2.6 gives 2.6 - 0.32 - 0.32 = 1.96 as the resting x.
        maxDistance = wallDistance - playerWidth / 2 - wallWidth / 2;
        speed = -gameLogic.getLogic().gameSpeed;
		
        // Push force grows with the square of speed: speed 8 with coeff 1 gives xForce 64 and
        // maxVel 16.
        xForce = speed * speed * coeff;
		maxVel = speed * coeff * 2;
		
        if (gameLogic.getLogic().gameState < gameLogic.OVER)
        {
            inGameUpdate();
        }
	}

    void inGameUpdate()
    {
        if (!jumped)
        {
            gameLogic logic = gameLogic.getLogic();
            if (goingLeft && leftWall())
            {
                // In HOLD mode, holding one finger leaves the left wall and releasing leaves the
                // right one; in TAP mode each tap leaves either wall.
                if (gameLogic.controlType == gameLogic.HOLD && logic.touchCount() == 1 || gameLogic.controlType == gameLogic.TAP && logic.tap())
                {
                    goingLeft = false;
                    jumped = true;
                }
                else
                {
                    fixLeft();
                }
            }
            else if (!goingLeft && rightWall())
            {
                if (gameLogic.controlType == gameLogic.HOLD && logic.touchCount() == 0 || gameLogic.controlType == gameLogic.TAP && logic.tap())
                {
                    goingLeft = true;
                    jumped = true;
                }
                else
                {
                    fixRight();
                }
            }
        }
        updatePosition();
        updateWith(goingLeft);
    }

    private void AddForce(Vector2 force)
    {
        // Only x is integrated; force is applied per second with no mass.
        xspeed += force.x * Time.deltaTime;
    } 
	
    void updatePosition()
    {
        Vector3 next = transform.localPosition + new Vector3(xspeed, 0, 0) * Time.deltaTime;
        // Snapping happens only while a wall exists on that side; with no wall there, the player
        // keeps moving past maxDistance.
        if (goingLeft && leftWall() && next.x < -maxDistance)
        {
            fixLeft();
        }
        else if (!goingLeft && rightWall() && next.x > maxDistance)
        {
            fixRight();
        }
        else
        {
            transform.localPosition = next;
        }
    }
    
	private bool leftWall()
	{
        // Probes the wall line at the player's lower and upper edges, so a wall touching either
        // edge counts.
        float bot = transform.position.y - playerWidth / 2;
        float top = transform.position.y + playerWidth / 2;
        
        if (gameLogic.getLogic().checkCollider(-wallDistance,bot,"wall"))
        {
            return true;
        }
        if (gameLogic.getLogic().checkCollider(-wallDistance,top,"wall"))
        {
            return true;
        }
        return false;
	}
	
	private bool rightWall()
	{
        float bot = transform.position.y - playerWidth / 2;
        float top = transform.position.y + playerWidth / 2;
        
        if (gameLogic.getLogic().checkCollider(wallDistance,bot,"wall"))
        {
            return true;
        }
        if (gameLogic.getLogic().checkCollider(wallDistance,top,"wall"))
        {
            return true;
        }
        return false;
	}
	
    void updateWith(bool goingLeft)
    {
        if (goingLeft)
        {
            // Force is applied while airborne, or whenever no wall is present on that side.
            if (!leftWall() || jumped)
            {
                AddForce(new Vector2(-xForce, 0));
            }
        }
        else
        {
            if (!rightWall() || jumped)
            {
                AddForce(new Vector2(xForce, 0));
            }
        }
    }

	void OnTriggerEnter2D(Collider2D col)
	{
        if (col.gameObject.tag == "spikes" && gameLogic.getLogic().gameState != gameLogic.OVER)
        {
            // explode must come before gameOver, because it does nothing once gameState is OVER.
            explode();
            gameLogic.getLogic().gameOver();
        }
	}
	
	void OnCollisionEnter2D(Collision2D col)
	{
		if (col.collider.gameObject.tag == "wall")
		{
            wall wall = col.collider.gameObject.GetComponent<wall>();
            if (wall.isLeft && goingLeft)
            {
                fixLeft();
            }
            if (!wall.isLeft && !goingLeft)
            {
                fixRight();
            }
            wall.ForceCollision(col);
		}
	}

    void fixLeft()
    {
        xspeed = 0;
        jumped = false;
        // Snapping also resets local y to 0.
        transform.localPosition = new Vector3(-maxDistance, 0);
    }

    void fixRight()
    {
        xspeed = 0;
        jumped = false;
        transform.localPosition = new Vector3(maxDistance, 0);
    }

    void explode()
    {
        if (gameLogic.getLogic().gameState != gameLogic.OVER)
        {
            graphics.explode();
            Destroy(gameObject);
        }
    }

    public float getAngle()
    {
        if (!jumped)
        {
            if (goingLeft)
            {
                return 0.0f;
            }
            else
            {
                return -180f;
            }
        }

        if (goingLeft)
        {
            // Airborne angle follows the fraction of top speed, capped at 1. Going right at xspeed
            // 8 with maxVel 16 gives coor 0.5 and -90 degrees.
            float coor = -xspeed / maxVel;
            if (-xspeed > maxVel)
            {
                coor = 1.0f;
            }
            return -180.0f + coor * 180.0f;
        }
        else
        {
            float coor = xspeed / maxVel;
            if (xspeed > maxVel)
            {
                coor = 1.0f;
            }
            return coor * -180.0f;
        }
    }

    float rotationMap(float state)
    {
        return 1f - Mathf.Cos(state * Mathf.PI / 2);
    }
}
