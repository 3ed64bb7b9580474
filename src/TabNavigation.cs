/*
 * Moves keyboard focus through the Selectable children of this object with Tab, wrapping from the
 * last back to the first. Start collects the Selectables once; Update resyncs its index with
 * whatever the EventSystem has selected, so mouse clicks between Tab presses are respected, then
 * selects the next item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TabNavigation : MonoBehaviour
{
    private EventSystem system;
    private IList<Selectable> items;
    private int indexOfGameObject;
    // Start is called before the first frame update
    void Start()
    {
        // Collected once, in hierarchy order; Selectables added later, or inactive at Start, are
        // not in the tab cycle.
        items = GetComponentsInChildren<Selectable>();
        system = EventSystem.current;
        // -1 means nothing selected, so the next Tab goes to item 0.
        indexOfGameObject = -1;
    }

    void moveToNextSelectedGameObject(Selectable nextSelectedGameObject)
    {
        Button correctNextButton = nextSelectedGameObject.GetComponent<Button>();
        InputField correctNextInputField = nextSelectedGameObject.GetComponent<InputField>();
        if (correctNextInputField != null)
        {
            // A simulated click puts an input field into editing; a button only gets its select
            // state.
            correctNextInputField.OnPointerClick(new PointerEventData(system));
        }
        else if (correctNextButton != null)
        {
            correctNextButton.OnSelect(new PointerEventData(system));
        }

        system.SetSelectedGameObject(nextSelectedGameObject.gameObject, new BaseEventData(system));
    }

    // Update is called once per frame
    void Update()
    {
        GameObject currentSelectedGameObject = system.currentSelectedGameObject;
        if (Input.GetKeyDown(KeyCode.Tab) && items.Count > 0)
        {
            if (currentSelectedGameObject == null)
            {
                indexOfGameObject = -1;
            }
            else
            {
                Selectable currentSelectableGameObject = currentSelectedGameObject.GetComponent<Selectable>();
                // IndexOf gives -1 for a selected object outside this list, so Tab then starts at
                // item 0.
                int indexOfCurrentSelectableGameObject = items.IndexOf(currentSelectableGameObject);
                if (indexOfGameObject != indexOfCurrentSelectableGameObject)
                {
                    indexOfGameObject = indexOfCurrentSelectableGameObject;
                }
            }

            // Wraps around: with 3 items, Tab from index 2 returns to 0.
            if (indexOfGameObject == items.Count - 1)
            {
                indexOfGameObject = 0;
                Selectable nextSelectedGameObject = items[0];
                moveToNextSelectedGameObject(nextSelectedGameObject);
            }
            else
            {
                indexOfGameObject = indexOfGameObject + 1;
                Selectable nextSelectedGameObject = items[indexOfGameObject];
                moveToNextSelectedGameObject(nextSelectedGameObject);
            }
        }

        // Uses the selection read at the start of this frame, not the one just set.
        if (currentSelectedGameObject == null)
        {
            indexOfGameObject = -1;
        }
    }
}
