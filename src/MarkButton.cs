/*
 * One pencil-mark toggle: clicking it adds or removes its value on the assigned cell, dims or
 * brightens itself, closes its panel and, in classic mode, saves classic data.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarkButton : MonoBehaviour
{

    public int value;
    public CellGrid assignedCell;

    bool itIsOn;
    Image image;

    // Use this for initialization
    void Start()
    {
        GetImage();
    }

    public bool ItIsOn
    {
        get
        {
            return itIsOn;
        }

        set
        {
            itIsOn = value;

            // The Image is also fetched here, not only in Start, because MarkPanel.Appear can set
            // ItIsOn before Start has run.
            if (image == null)
            {
                image = GetComponent<Image>();
            }
            
            if (!itIsOn)
            {
                // Off keeps the color's RGB but sets alpha to 0.5; on restores alpha to 1.
                image.color = new Color(image.color.r, image.color.g, image.color.b, 0.5f);
            }
            else
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, 1.0f);
            }
        }
    }

    public void GetImage()
    {
        image = GetComponent<Image>();
    }

    public void AddOrRemoveMark()
    {
        if (ItIsOn)
        {
            RemoveMark();
        }
        else
        {
            AddMark();
        }

        // Needs a MarkPanel on a parent; the panel closes after every toggle.
        GetComponentInParent<MarkPanel>().Disappear();

        if (GameManager.instance.gameMode == GameMode.Classic)
        {
            LevelManager.instance.SetClassicData(false);
        }
    }

    public void AddMark()
    {
        assignedCell.AddMark(value);
        ItIsOn = true;
    }

    public void RemoveMark()
    {
        assignedCell.RemoveMark(value);
        ItIsOn = false;
    }

}
