/*
 * Drives scene 0 through Program.Frame with chosen absolute times and keys, then checks robot
 * positions, sprite angles, slot icons and the Win text, all found by the names Scene0 gives. Time
 * stays at 0 while slots are filled, so no move runs until a test passes a later second. In these
 * tests, slot k runs at whole seconds k − 1, k + 4 and so on.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts share the engine's static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each part of play run through scene 0 as the example builds it, with the example's own frame step.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test starts from a freshly built scene.
    /// </summary>
    public GameTests() => Program.Load();

    static Controller Player(int n) => GameObject.Find("Player" + n).GetComponent<Controller>();
    static Transform Robot(int n) => GameObject.Find("Robot" + n).transform;
    static float Angle(int n) => GameObject.Find("Robot" + n + " sprite").transform.localEulerAngles.z;
    static string[] Slots(int player) => Player(player).operationBtnGO.Select(Program.Icon).ToArray();
    static string Offered(int player) => Program.Icon(Player(player).choiceBtnGo[0]);
    static string Win => GameObject.Find("Win").GetComponent<Text>().text;

    static void At(int robot, float x, float y)
    {
        Assert.Equal(x, Robot(robot).localPosition.x, 3);
        Assert.Equal(y, Robot(robot).localPosition.y, 3);
    }

    /// <summary>Keys the slot at time 0 until the offered move it takes is the one wanted.</summary>
    static void Choose(KeyCode key, int player, int slot, string move)
    {
        // Repeats the key until the offer placed in the slot is the wanted move; each press
        // overwrites the slot.
        while (Slots(player)[slot - 1] != move)
        {
            Program.Frame(0, key);
        }
    }

    static void RunSeconds(int first, int last)
    {
        for (int second = first; second <= last; second++)
        {
            Program.Frame(second);
        }
    }

    [Fact]
    public void Match_starts_in_opposite_corners_with_a_move_offered()
    {
        // By Program.Cell's mapping these positions are cells (0, 0) and (7, 7).
        Program.Frame(0);
        At(1, -0.56f, -0.56f);
        Assert.Equal(-90, Angle(1));
        At(2, 0.56f, 0.56f);
        Assert.Equal(90, Angle(2));
        foreach (int player in new[] { 1, 2 })
        {
            Assert.Equal(Player(player).action_to_set.Method.Name, Offered(player));
            Assert.All(Slots(player), Assert.Null);
        }
        Assert.Equal("", Win);
    }

    [Fact]
    public void Digit_keys_fill_player1_slots_and_keypad_keys_player2_slots()
    {
        string offered1 = Offered(1), offered2 = Offered(2);
        // Each key puts the current offer in that slot, and a new move is then offered.
        Program.Frame(0, KeyCode.Alpha3);
        Assert.Equal(Player(1).action_to_set.Method.Name, Offered(1));
        Program.Frame(0, KeyCode.Keypad5);
        Assert.Equal(Player(2).action_to_set.Method.Name, Offered(2));
        Assert.Equal(new[] { null, null, offered1, null, null }, Slots(1));
        Assert.Equal(new[] { null, null, null, null, offered2 }, Slots(2));
    }

    [Fact]
    public void Program_runs_a_slot_a_second_in_order_and_starts_over_at_five()
    {
        Choose(KeyCode.Alpha2, 1, 2, "Forward");
        Choose(KeyCode.Alpha4, 1, 4, "Forward");
        // Slot 2 runs at second 1, not 0.9, and slot 4 runs at second 3. Seconds 4 and 5 hit the
        // empty slots 5 and 1, and second 6 repeats slot 2: -0.56 + 3 × 0.16 = -0.08.
        Program.Frame(0.9f);
        At(1, -0.56f, -0.56f);
        Program.Frame(1);
        At(1, -0.40f, -0.56f);
        Program.Frame(2.5f);
        At(1, -0.40f, -0.56f);
        // At 2.5 s the pointer sits halfway, which Board reads as slot 3.
        Assert.Equal(0.5f, Player(1).pointer.GetComponent<RectTransform>().anchorMin.y, 3);
        Program.Frame(3);
        At(1, -0.24f, -0.56f);
        RunSeconds(4, 6);
        At(1, -0.08f, -0.56f);
    }

    [Fact]
    public void Turns_turn_robot_and_sprite_and_a_step_off_the_grid_is_dropped()
    {
        Choose(KeyCode.Alpha2, 1, 2, "Right");
        Choose(KeyCode.Alpha3, 1, 3, "Forward");
        Choose(KeyCode.Alpha4, 1, 4, "Turn_Around");
        Choose(KeyCode.Alpha5, 1, 5, "Left");
        // Right takes the angle from -90 to -180. The Forward at second 2 would leave the grid, so
        // the robot stays put. Turn_Around then gives 0 and Left gives 90.
        Program.Frame(1);
        Assert.Equal(-180, Angle(1));
        Program.Frame(2);
        At(1, -0.56f, -0.56f);
        Program.Frame(3);
        Assert.Equal(0, Angle(1));
        Program.Frame(4);
        Assert.Equal(90, Angle(1));
    }

    [Fact]
    public void A_step_onto_the_enemy_is_dropped()
    {
        Choose(KeyCode.Alpha2, 1, 2, "Forward");
        // Vector3 is a struct, so ahead is a copy; Robot2 goes one cell to Robot1's right, where
        // its Forward would land.
        Vector3 ahead = Robot(1).localPosition;
        ahead.x += 0.16f;
        Robot(2).localPosition = ahead;
        Program.Frame(1);
        At(1, -0.56f, -0.56f);
    }

    [Fact]
    public void Shooting_along_a_row_or_column_toward_the_enemy_wins()
    {
        // Player1 shoots at seconds 1, 6 and 11, and player2 at 2, 7 and 12. Sharing only a column
        // doesn't win, since neither robot faces along it. Once Robot2 is in Robot1's row, each
        // faces the other, and each shot sets the Win text in turn.
        Choose(KeyCode.Alpha2, 1, 2, "shoot");
        Choose(KeyCode.Keypad3, 2, 3, "shoot");
        RunSeconds(1, 2);
        Assert.Equal("", Win);
        Robot(2).localPosition = new Vector3(-0.56f, 0.56f, 0);
        RunSeconds(3, 7);
        Assert.Equal("", Win);
        Robot(2).localPosition = new Vector3(0.56f, -0.56f, 0);
        RunSeconds(8, 11);
        Assert.Equal("player1 WIN!!", Win);
        Program.Frame(12);
        Assert.Equal("player2 WIN!!", Win);
    }

    [Fact]
    public void R_loads_scene_0_afresh_and_Q_quits()
    {
        Choose(KeyCode.Alpha2, 1, 2, "Forward");
        Program.Frame(1);
        At(1, -0.40f, -0.56f);
        // The text is set by hand so the reload's reset of it can be seen.
        GameObject.Find("Win").GetComponent<Text>().text = "player1 WIN!!";
        // At 1.5 s no slot runs, so only R acts.
        Program.Frame(1.5f, KeyCode.R);
        At(1, -0.56f, -0.56f);
        Assert.All(Slots(1), Assert.Null);
        Assert.Equal("", Win);
        Assert.False(Application.quitRequested);
        // quitRequested is what ends Program.Main's loop.
        Program.Frame(2, KeyCode.Q);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Slot_calls_that_no_frame_makes()
    {
        operation slot = Player(1).operationBtnGO[0].GetComponent<operation>();
        slot.Select();
        Assert.Equal("selected", slot.GetComponent<Image>().sprite.name);
        slot.UnSelect();
        Assert.Equal("unselected", slot.GetComponent<Image>().sprite.name);
        Choose(KeyCode.Alpha1, 1, 1, "Turn_Around");
        // With the slot holding Turn_Around, this is expected to make Turn_Around the offered
        // action.
        slot.Get_new_action();
        Assert.Equal("Turn_Around", Player(1).action_to_set.Method.Name);
    }

    [Fact]
    public void Robot_calls_that_no_frame_makes()
    {
        Actions actions = new Actions { rb = Robot(1).GetComponent<Robot_BehaviourScript>() };
        // Robot1 starts facing +x, so a step left moves it up one cell.
        actions.Step_Left();
        At(1, -0.56f, -0.40f);
        actions.Step_Right();
        At(1, -0.56f, -0.56f);
        // print writes to Console.Out, so Console.Out is swapped for a StringWriter and restored
        // before the assert.
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        actions.rb.Win();
        Console.SetOut(console);
        Assert.Equal("WIN!!", printed.ToString().Trim());
    }
}
