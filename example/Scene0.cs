/*
 * Builds scene 0 in code by creating objects and setting their fields: two robots, each with a
 * child sprite, two players each wired to their own robot and the enemy's, and an empty Win text.
 * No script runs during Build; SceneManager calls every Awake and then every Start once it
 * returns. Program and the tests find these objects by the names given here.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 0 built in code, with each object's fields set before Awake, as a loaded scene's are.
/// </summary>
public static class Scene0
{
    /// <summary>The icons in the order of Actions.actions_list.</summary>
    static readonly string[] moves = { "Forward", "Right", "Left", "Turn_Around", "shoot" };

    public static void Build()
    {
        GameObject robot1 = Robot("Robot1", new Vector2(1, 0));
        GameObject robot2 = Robot("Robot2", new Vector2(-1, 0));
        // The player flags are set after Player returns, which is still before any Awake.
        Player("Player1", robot1, robot2).player1 = true;
        Player("Player2", robot2, robot1).player2 = true;
        new GameObject("Win").AddComponent<Text>();
    }

    static GameObject Robot(string name, Vector2 start_direction)
    {
        GameObject robot = new GameObject(name);
        Robot_BehaviourScript script = robot.AddComponent<Robot_BehaviourScript>();
        script.start_direction = start_direction;
        script.spriteGO = new GameObject(name + " sprite");
        script.spriteGO.transform.SetParent(robot.transform);
        return robot;
    }

    static Controller Player(string name, GameObject player, GameObject enemy)
    {
        Controller controller = new GameObject(name).AddComponent<Controller>();
        controller.player = player;
        controller.enemy = enemy;
        // There are five slots, matching the five pointer positions Board counts.
        controller.operationBtnGO = new GameObject[5];
        for (int i = 0; i < controller.operationBtnGO.Length; i++)
        {
            controller.operationBtnGO[i] = Slot(name + " slot " + (i + 1), controller);
        }
        controller.choiceBtnGo = new GameObject[] { Slot(name + " choice", controller) };
        controller.pointer = new GameObject(name + " pointer");
        controller.pointer.AddComponent<RectTransform>();
        // Each sprite is named after a move, and the tests match these names against the offered
        // action's method name, so "Turn_Around" and "shoot" must be spelled that way.
        controller.actions_in_order = new Sprite[moves.Length];
        for (int i = 0; i < moves.Length; i++)
        {
            controller.actions_in_order[i] = new Sprite { name = moves[i] };
        }
        return controller;
    }

    static GameObject Slot(string name, Controller controller)
    {
        GameObject slot = new GameObject(name);
        slot.AddComponent<Image>();
        slot.AddComponent<Button>();
        operation op = slot.AddComponent<operation>();
        op.cntrlr = controller;
        // Select and UnSelect swap these on the slot's own Image, not on the icon child's Image.
        op.selected = new Sprite { name = "selected" };
        op.unselected = new Sprite { name = "unselected" };
        GameObject icon = new GameObject(name + " icon");
        icon.AddComponent<Image>();
        // The icon must be the slot's first child, because Program.Icon reads child 0.
        icon.transform.SetParent(slot.transform);
        return slot;
    }
}
