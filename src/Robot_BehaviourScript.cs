/*
 * Stores a robot's facing and cell size, puts it on its starting cell, and turns its sprite to
 * face the current direction. Actions changes direction and position and then calls SpriteRotation
 * to keep the picture in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class Robot_BehaviourScript : MonoBehaviour
{
    /// <summary>
    /// Holds a unit grid vector such as (1,0) or (0,-1); Actions.shoot compares its components with
    /// exactly 1 and -1.
    /// </summary>
    public Vector2 direction;

    Vector2 location;

    
    public Vector2 start_direction;
    public GameObject spriteGO;
    public float size;

    // Start is called before the first frame update
    void Start()
    {
        // This is the cell size in local units; because it is set here, any Inspector value is
        // replaced at Start.
        size = 0.16f;
        direction = start_direction;


        // The start cell depends only on direction.x. Facing (1,0) gives x = -(0.08*7) = -0.56,
        // the bottom-left corner (-0.56,-0.56); facing (-1,0) gives the top-right (0.56,0.56).
        float x = -((size / 2) * (Arena.lengthOfArena - 1) * direction.x );
        GetComponent<Transform>().localPosition = new Vector3(x, x, 0);
        SpriteRotation();
    }

    public void SpriteRotation()
    {
        // The Z angle for each facing is -90 for (1,0), 90 for (-1,0), 0 for (0,1) and -180 for
        // (0,-1).
        spriteGO.GetComponent<Transform>().localEulerAngles = new Vector3(0, 0, -90 * direction.x + direction.y * (90 - 90 * direction.y) );
    }

    /// <summary>
    /// Debug moves are a tenth of a cell and skip the grid bounds; they are not called from the
    /// game's scripts.
    /// </summary>
    void Movement()
    {
        if(Input.GetKeyDown(KeyCode.W))
        {
            Vector3 next_position = GetComponent<Transform>().localPosition;
            next_position.x += direction.x * size / 10;
            next_position.y += direction.y * size / 10;
            GetComponent<Transform>().localPosition = next_position;
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            Vector3 next_position = GetComponent<Transform>().localPosition;
            next_position.x += direction.y * size / 10;
            next_position.y -= direction.x * size / 10;
            GetComponent<Transform>().localPosition = next_position;
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Vector3 next_position = GetComponent<Transform>().localPosition;
            next_position.x -= direction.y * size / 10;
            next_position.y += direction.x * size / 10;
            GetComponent<Transform>().localPosition = next_position;
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            direction = new Vector2(direction.y, -direction.x);
            SpriteRotation();
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            direction = new Vector2(-direction.y, direction.x);
            SpriteRotation();
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            direction = new Vector2(-direction.x, -direction.y);
            SpriteRotation();
        }

    }

    public void Win()
    {
        print("WIN!!");
    }
}
