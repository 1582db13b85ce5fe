/*
 * Popup of pencil-mark buttons for one cell. SetPanelMark must run once first to cache the buttons
 * and number them. Appear then moves the panel, binds every button to the cell and shows which
 * marks the cell already has. A touch or click that starts outside the panel closes it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MarkPanel : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    RectTransform rectTransform;
    bool pointerInsidePanel;
    MarkButton[] markButtons;

    public void SetPanelMark()
    {
        rectTransform = GetComponent<RectTransform>();
        markButtons = GetComponentsInChildren<MarkButton>();

        for (int i = 0; i < markButtons.Length; i++)
        {
            // Values follow child order, so the first child marks 0 and the next marks 1.
            markButtons[i].value = i;
        }
    }

    public void Appear(Vector3 pos, CellGrid cell)
    {
        gameObject.SetActive(true);
        transform.position = pos;

        for (int i = 0; i < markButtons.Length; i++)
        {
            markButtons[i].assignedCell = cell;

            // Index i is both the button's value and the mark looked up in the cell's pencil
            // input.
            if (cell.valuePencilInput.Contains(i))
            {
                markButtons[i].ItIsOn = true;
            }
            else
            {
                markButtons[i].ItIsOn = false;
            }
        }

    }

    public void Disappear()
    {
        gameObject.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("Pointer Entering");
        pointerInsidePanel = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Debug.Log("Pointer Exiting");
        pointerInsidePanel = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Debug.Log("TouchCount");
                if (!pointerInsidePanel)
                {
                    Disappear();
                }
            }

            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                Debug.Log("Touch Ended");
                // Cleared when the finger lifts, so the next touch counts as outside unless it
                // enters the panel again.
                pointerInsidePanel = false;
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            if(!pointerInsidePanel)
            {
                Disappear();
            }
        }
    }
}
