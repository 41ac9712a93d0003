/*
 * Builds one button per animation clip of characterAnimation in a grid. Clicking a button plays
 * that expression, marks its slot as selected and stores it in lastSlot, which RepresentControl
 * reads. The confirm button appears after the first pick and raises confirmSelectExpressionEvent
 * with this panel's gameObject. isOnce and isSelectExpression are reset each time the panel is
 * enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SelectExpressionPanel : MonoBehaviour {

    public GameObject confirmButton;
    // on confirm expression event.
    public event Action<GameObject> confirmSelectExpressionEvent;
    public Animation characterAnimation;
    public GameObject buttnPrefab;
    public List<ButtonSlot>  ButtonSlotList = new List<ButtonSlot>();
    public ButtonSlot lastSlot = null;
    public Transform grid;
    public bool isSelectExpression;

    public bool isOnce = true;

    public void create()
    {
        // Enumerating an Animation yields one AnimationState per clip, so there is one button for
        // each clip.
        foreach (AnimationState state in characterAnimation)
        {
            GameObject go = Instantiate(buttnPrefab, grid.position, grid.rotation) as GameObject;
            go.transform.parent = grid;
            go.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            UIEventListener.Get(go).onClick = onClickExpressionButtonEvent;
            ButtonSlot slot = go.GetComponent<ButtonSlot>();
            slot.setSlot(state.name);
            slot.setSlotName(state.name);
            ButtonSlotList.Add(slot);
        }

        grid.GetComponent<UIGrid>().Reposition();
    }

    //Button event handler of select expression
    public void onClickExpressionButtonEvent(GameObject go)
    {
        ButtonSlot slot = go.GetComponent<ButtonSlot>();
        characterAnimation.Play(slot.sprite.spriteName);

        if (lastSlot != null)
        {
            lastSlot.uncheckSlot();
        }

        slot.selectSlot();
        lastSlot = slot;
        isSelectExpression = true;
        activate();
        
    }


    //Button event handler of confirm select expression
    private void onClick(GameObject go)
    {        
        // Passes this panel's own gameObject, not the clicked button.
        confirmSelectExpressionEvent(gameObject);
    }

    //Activate confirmButton
    public void activate()
    {
        // Shows the button only on the first pick after each initialize; later picks leave it as
        // it is, and initialize does not hide it.
        if (isSelectExpression && isOnce)
        {
            confirmButton.SetActive(true);
            isOnce = false;
        }
    }

    //Initialize components
    public void initialize()
    {
        isOnce = true;
        isSelectExpression = false;
    }

    void OnEnable()
    {
        // OnEnable runs before Start, so on first activation initialize runs twice, the second
        // time from Start after create.
        initialize();
    }

    // Use this for initialization
    void Start () {
        create();
        initialize();
        UIEventListener.Get(confirmButton).onClick += onClick;
    }

}
