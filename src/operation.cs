/*
 * Holds one action delegate for a button slot and runs it when the controller calls do_action. It
 * can also swap that action with the controller's offered one.
 */
using UnityEngine;
using UnityEngine.UI;

public class operation : MonoBehaviour
{

    

    Actions.the_action some_action;

    public Controller cntrlr;
    public Sprite unselected;
    public Sprite selected;
    public bool isSelected = false;

    public void Select()
    {
        GetComponent<Image>().sprite = selected;
    }

    public void UnSelect()
    {
        GetComponent<Image>().sprite = unselected;
    }

    void Awake()
    {
        // The default is a no-op, so do_action on a slot that was never assigned does nothing
        // instead of throwing.
        some_action = nothing;
    }

    public void set_action(ref Actions.the_action act)
    {
        some_action = act;
    }

    public void Set_new_action()
    {
        some_action = cntrlr.action_to_set;
    }
    public void Get_new_action()
    {
        cntrlr.action_to_set = some_action;
    }


    public void do_action()
    {
        some_action();
    }



    void nothing()
    {

    }
    



}
