/*
 * Runs a repeating five-second program that moves this player's robot. A pointer slides down while
 * five operation slots fire in turn, one per fifth of the cycle. Between firings the player copies
 * a randomly offered action into a slot with a number key, and a new random offer then appears.
 * Awake builds the Actions object whose methods the slots receive, and Update drives timing, input
 * and restart or quit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Controller : MonoBehaviour
{
    public GameObject player;
    public GameObject enemy;
    public GameObject[] operationBtnGO;
    public GameObject[] choiceBtnGo;
    private Actions actions;
    public float actionTime = 0.2f;
    int actions_amount = 5;
    /// <summary>
    /// Index of the next slot to fire, from 0 to 4; it is reset to 0 at each cycle start.
    /// </summary>
    int next_action = 0;
    public GameObject pointer;
    float startSequenceTime;
    float sequence_time_to_end;
    float sequenceTime;

    public bool player1 = false;
    public bool player2 = false;

    public Actions.the_action action_to_set;
    public Sprite[] actions_in_order;

    int rnd;

    /// <summary>
    /// The Actions object is built here, not in Start, so the Actions reference exists before Start
    /// calls Set_new_choice.
    /// </summary>
    private void Awake()
    {
        actions = new Actions();
        actions.rb = player.GetComponent<Robot_BehaviourScript>();
        actions.cntrlr = this;
        Start_New_Sequence();
        sequenceTime = actions_amount * actionTime;
    }

    // Start is called before the first frame update
    void Start()
    {
        Set_new_choice();
    }



    void Start_New_Sequence()
    {
        // Unscaled real time is used, so the cycle ignores Time.timeScale; the cycle lasts 5
        // seconds.
        startSequenceTime = Time.realtimeSinceStartup;
        sequence_time_to_end = 5f;
        next_action = 0;
    }

    /// <summary>
    /// rnd is kept because Set_Choice reuses it to copy the offered sprite onto the chosen slot.
    /// </summary>
    void Set_new_choice()
    {

        // Random.Range with ints excludes the maximum, so rnd runs from 0 to Count-1, which is 0
        // to 4 with the five built-in actions.
        rnd = Random.Range(0, actions.actions_list.Count);
        Actions.the_action th = actions.actions_list[rnd];
        action_to_set = th;
        // Only the first choice button shows the offer, and its sprite comes from actions_in_order
        // at the same index.
        choiceBtnGo[0].GetComponent<operation>().set_action(ref th);
        Set_sprite(choiceBtnGo[0], rnd);


    }
    void Set_sprite(GameObject go, int place)
    {
        // GetComponentInChildren also searches the child itself, so the Image may sit on child 0
        // or below it.
        go.transform.GetChild(0).GetComponentInChildren<Image>().sprite = actions_in_order[place];
    }

    // Update is called once per frame
    void Update()
    {
        // This is the fraction of the cycle elapsed; 2.5 s of 5 gives 0.5.
        float part_in_sequence = (Time.realtimeSinceStartup - startSequenceTime) / sequence_time_to_end;

        // The wrap comes after this frame's fraction was taken, so the pointer may briefly go
        // past the bottom.
        if(part_in_sequence >= 1)
        {
            Start_New_Sequence();
        }

        Pointer_Movement(part_in_sequence);


        // Slot k fires once part*5 reaches k: slot 0 at 0 s, slot 1 at 1 s, up to slot 4 at 4 s.
        // At most one slot fires per frame, so a long frame delays later slots rather than
        // skipping them. The reset above keeps next_action below 5.
        if (part_in_sequence * actions_amount >= next_action)
        {
            // The enemy position is refreshed just before the call so Forward and shoot see the
            // enemy where it is now.
            actions.enemy_location = enemy.GetComponent<Transform>().localPosition;
            operationBtnGO[next_action].GetComponent<operation>().do_action();
            next_action++;
        }

        Set_Choice();

        // Reloading build index 0 restarts the whole match.
        if (Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene(0);
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            Application.Quit();
        }
    }

    void Set_Choice()
    {
        // Player1 uses the top-row digits and player2 the keypad; if both flags are set, only the
        // player1 keys are read.
        if (player1)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                operationBtnGO[0].GetComponent<operation>().Set_new_action();
                // The sprite must be copied before Set_new_choice, which overwrites rnd with the
                // next offer.
                Set_sprite(operationBtnGO[0], rnd);
                Set_new_choice();
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                operationBtnGO[1].GetComponent<operation>().Set_new_action();
                Set_sprite(operationBtnGO[1], rnd);
                Set_new_choice();
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                operationBtnGO[2].GetComponent<operation>().Set_new_action();
                Set_sprite(operationBtnGO[2], rnd);
                Set_new_choice();
            }
            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                operationBtnGO[3].GetComponent<operation>().Set_new_action();
                Set_sprite(operationBtnGO[3], rnd);
                Set_new_choice();
            }
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                operationBtnGO[4].GetComponent<operation>().Set_new_action();
                Set_sprite(operationBtnGO[4], rnd);
                Set_new_choice();
            }
        }else if(player2)
        {
            if (Input.GetKeyDown(KeyCode.Keypad1))
            {
                operationBtnGO[0].GetComponent<operation>().Set_new_action();
                Set_sprite(operationBtnGO[0], rnd);
                Set_new_choice();
            }
            if (Input.GetKeyDown(KeyCode.Keypad2))
            {
                operationBtnGO[1].GetComponent<operation>().Set_new_action();
                Set_sprite(operationBtnGO[1], rnd);
                Set_new_choice();
            }
            if (Input.GetKeyDown(KeyCode.Keypad3))
            {
                operationBtnGO[2].GetComponent<operation>().Set_new_action();
                Set_sprite(operationBtnGO[2], rnd);
                Set_new_choice();
            }
            if (Input.GetKeyDown(KeyCode.Keypad4))
            {
                operationBtnGO[3].GetComponent<operation>().Set_new_action();
                Set_sprite(operationBtnGO[3], rnd);
                Set_new_choice();
            }
            if (Input.GetKeyDown(KeyCode.Keypad5))
            {
                operationBtnGO[4].GetComponent<operation>().Set_new_action();
                Set_sprite(operationBtnGO[4], rnd);
                Set_new_choice();
            }
        }
    }

    void Pointer_Movement(float part_in_sequence)
    {
        // A y anchor of 1 - part moves the pointer from the top (part 0) to the bottom (part 1) of
        // its parent.
        pointer.GetComponent<RectTransform>().anchorMin = new Vector2(pointer.GetComponent<RectTransform>().anchorMin.x, 1 - part_in_sequence);
        pointer.GetComponent<RectTransform>().anchorMax = new Vector2(pointer.GetComponent<RectTransform>().anchorMax.x, 1 - part_in_sequence);

    }

    int enabled_buttons_amount()
    {
        int result = 0;
        // Counts the slots whose Button component is enabled.
        foreach(GameObject go in operationBtnGO)
        {
            if (go.GetComponent<Button>().enabled)
            {
                result++;
            }
        }

        return result;
    }
}
