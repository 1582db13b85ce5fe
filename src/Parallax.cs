/*
 * Shifts every child of this object vertically as the scroll panel moves, giving a parallax
 * effect. Start schedules SetParallax one second later. SetParallax gathers the children and the
 * panel's RectTransform, then sets initParallax, so Update does nothing before then.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    public GameObject scrollPanel;
    RectTransform rectScrollPanel;

    float previousPositionScroll;
    float actualPositionScroll;

    public float speed;

    public Transform[] layers;
    int upIndex;
    int downIndex;
    float maxDistRec;
    float countDistance;

    bool initParallax = false;

    // Use this for initialization
    void Start()
    {
        Invoke("SetParallax", 1);
    }
    public void SetParallax()
    {
        layers = new Transform[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            layers[i] = transform.GetChild(i);
        }

        upIndex = 0;
        downIndex = layers.Length - 1;
        // Needs at least one child, since layers[0] is read here.
        maxDistRec = layers[0].GetComponent<RectTransform>().sizeDelta.y;
        rectScrollPanel = scrollPanel.GetComponent<RectTransform>();

        initParallax = true;
    }
	// Update is called once per frame
	public void Update () {
        if (initParallax)
        {
            actualPositionScroll = rectScrollPanel.position.y;

            if (previousPositionScroll != actualPositionScroll)
            {
                // Layers move the same way as the panel, scaled by speed. If the panel goes from y
                // 100 to 90 with speed 0.5, dist is 5 and each layer drops by 5.
                MoveVerticalParallax((previousPositionScroll - actualPositionScroll) * speed);
            }

            previousPositionScroll = actualPositionScroll;
        }
    }

    public void MoveVerticalParallax(float dist)
    {
        foreach (Transform tr in layers)
        {
            tr.localPosition = new Vector3(tr.localPosition.x, tr.localPosition.y - dist, tr.localPosition.z);
        }
    }
}
