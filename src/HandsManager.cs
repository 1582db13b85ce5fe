using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The walkthroughs' pointing hands, by number.
/// </summary>
public class HandsManager : MonoBehaviour
{
    public List<GameObject> hands;

    /// <summary>
    /// Shows the hands whose numbers are listed and hides the rest.
    /// </summary>
    public void AnimateHands(List<int> handActions)
    {
        for (int i = 0; i < hands.Count; i++)
        {
            if (hands[i] != null)
            {
                hands[i].SetActive(handActions.Contains(i));
            }
        }
    }
}
