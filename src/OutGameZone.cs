/*
 * Drop target outside the board: dropping a dragged Piece that came from a cell blanks that cell,
 * and in classic mode saves classic data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OutGameZone : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{

    public void OnDrop(PointerEventData eventData)
    {
        Debug.Log("Dropping piece out of gamezone");

        // Pieces without an initialCell are ignored, so the board does not change.
        if(eventData.pointerDrag.gameObject.GetComponent<Piece>() && eventData.pointerDrag.gameObject.GetComponent<Piece>().initialCell != null)
        {
            eventData.pointerDrag.gameObject.GetComponent<Piece>().initialCell.DrawMode = DrawCellMode.Blank;

            if (GameManager.instance.gameMode == GameMode.Classic)
            {
                LevelManager.instance.SetClassicData(false);
            }
        }
    }

    /// <summary>
    /// These empty bodies exist only to satisfy the pointer interfaces.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {

    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
