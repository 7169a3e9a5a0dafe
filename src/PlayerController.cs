/*
 * Bobs the object up and down by 0.3 units around its starting height while Combat is false.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    bool moveUp;
    float upPoint, downPoint, midPoint;
    private bool combat;

    public bool Combat
    { get
        {
            return combat;
        }
        set
        {
            combat = value;
        }
    }

	void Awake ()
    {
        combat = false;
        // The bounds come from the position at Awake, so moving the object later keeps the old bob
        // range.
        midPoint = transform.position.y;
        upPoint = midPoint + 0.3f;
        downPoint = midPoint - 0.3f;
        moveUp = true;
    }
	
	void Update ()
    {
        if (!Combat)
        {
            DungeonMove();
        }
    }

    public void DungeonMove()
    {
        if (moveUp)
        {
            // Steps are 0.01 units per frame, not per second, so one 0.6-unit sweep takes about 60
            // frames and the speed follows the frame rate.
            transform.position += new Vector3(0, 0.01f, 0);

            if (transform.position.y >= upPoint)
            {
                moveUp = false;
            }
        }
        else
        {
            transform.position -= new Vector3(0, 0.01f, 0);

            if (transform.position.y <= downPoint)
            {
                moveUp = true;
            }
        }
    }
}
