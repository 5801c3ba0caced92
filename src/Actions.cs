/*
 * Carries out one robot's moves and turns by editing its Transform. It checks whether a shot along
 * the robot's facing lines up with the enemy, and writes the winner to the "Win" text. Controller
 * creates it, fills rb and cntrlr, and refreshes enemy_location before each action. Operation
 * slots receive entries from actions_list and invoke them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the move set a robot can run; rb, cntrlr and enemy_location must be set before any action
/// is invoked.
/// </summary>
public class Actions
{
    /// <summary>
    /// A parameterless void callback; every move here fits it, so an operation slot can hold and
    /// run any of them.
    /// </summary>
    public delegate void the_action();
    public Robot_BehaviourScript rb;
    public Controller cntrlr;

    /// <summary>
    /// Forward and shoot read this, so it must be assigned before each action to reflect where the
    /// enemy is now.
    /// </summary>
    public Vector3 enemy_location;
    the_action some_action;


    public List<the_action> actions_list;

    /// <summary>
    /// With size 0.16 and 8 cells, the outermost cell centres sit at 0.08*7 = 0.56 from the middle.
    /// This bound admits them with a little float slack and rejects the next step at 0.72.
    /// </summary>
    float grid_half_width = 0.56005f;

    public Actions()
    {

        // Controller picks an index into this list at random and uses the same index into
        // actions_in_order for sprites, so the two orders must match.
        actions_list = new List<the_action>();
        actions_list.Add(Forward);
        actions_list.Add(Right);
        actions_list.Add(Left);
        actions_list.Add(Turn_Around);
        actions_list.Add(shoot);
    }

    private void Awake()
    {
        actions_list = new List<the_action>();
        actions_list.Add(Forward);
        actions_list.Add(Right);
    }


    public void Forward()
    {
        // Moves one cell of rb.size along direction. From (0.56, 0) facing (1,0), the target 0.72
        // fails the bound and the robot stays put. The move is also refused when the target equals
        // the enemy's position, so Forward never steps onto the enemy's cell.
        Vector3 next_position = rb.GetComponent<Transform>().localPosition;
        next_position.x += rb.direction.x * rb.size;
        next_position.y += rb.direction.y * rb.size;

        if (next_position.x >= -grid_half_width && next_position.x <= grid_half_width && next_position.y >= -grid_half_width && next_position.y <= grid_half_width && next_position != enemy_location)
        {
            rb.GetComponent<Transform>().localPosition = next_position;
        }
    }


    public void Right()
    {

        // This is a clockwise quarter turn: up (0,1) becomes right (1,0), and the sprite is
        // re-rotated to match.
        rb.direction = new Vector2(rb.direction.y, -rb.direction.x);
        rb.SpriteRotation();
    }

    public void Left()
    {
        // This is a counter-clockwise quarter turn: up (0,1) becomes left (-1,0).
        rb.direction = new Vector2(-rb.direction.y, rb.direction.x);
        rb.SpriteRotation();
    }


    public void Turn_Around()
    {
        rb.direction = new Vector2(-rb.direction.x, -rb.direction.y);
        rb.SpriteRotation();
    }


    public void Step_Right()
    {

        Vector3 next_position = rb.GetComponent<Transform>().localPosition;
        if (next_position.x >= -grid_half_width && next_position.x <= grid_half_width && next_position.y >= -grid_half_width && next_position.y <= grid_half_width)
        {
            // This moves sideways to the right of the facing; with direction (0,1) it adds size to
            // x.
            next_position.x += rb.direction.y * rb.size;
            next_position.y -= rb.direction.x * rb.size;
            rb.GetComponent<Transform>().localPosition = next_position;
        }
    }
    public void Step_Left()
    {
        Vector3 next_position = rb.GetComponent<Transform>().localPosition;
        if (next_position.x >= -grid_half_width && next_position.x <= grid_half_width && next_position.y >= -grid_half_width && next_position.y <= grid_half_width)
        {
            next_position.x -= rb.direction.y * rb.size;
            next_position.y += rb.direction.x * rb.size;
            rb.GetComponent<Transform>().localPosition = next_position;
        }
    }

    public void shoot()
    {
        Vector2 myD = rb.direction;
        Vector3 my_location = rb.transform.localPosition;

        // These are the offsets from this robot to the enemy. For example, me at (0,-0.24) and the
        // enemy at (0,0.4) give x_dif 0 and y_dif 0.64, so facing (0,1) scores a hit at any range.
        float x_dif = -(my_location.x - enemy_location.x);
        float y_dif = -(my_location.y - enemy_location.y);


        // This tolerance treats two positions as the same row or column despite float error.
        float eps = 0.0001f;

        if (x_dif <= eps && x_dif >= -eps)
        {
            if(y_dif > 0 && myD.y == 1)
            {
                Win();
            }
            if (y_dif < 0 && myD.y == -1)
            {
                Win();
            }
        }
        if (y_dif <= eps && y_dif >= -eps)
        {
            if (x_dif > 0 && myD.x == 1)
            {
                Win();
            }
            if (x_dif < 0 && myD.x == -1)
            {
                Win();
            }
        }
    }

    public void Win()
    {
        string who_won = "player";
        // The label comes from the controller's flags, giving player1 or player2 when one flag is
        // set.
        if (cntrlr.player1)
        {
            who_won += "1";
        }
        if (cntrlr.player2)
        {
            who_won += "2";
        }

        GameObject.Find("Win").GetComponent<UnityEngine.UI.Text>().text = who_won + " WIN!!";
    }

}
