/*
 * Forwards show and hide requests for its configured panel type to the UILevelManager instance.
 */
using UnityEngine;

public class UILevelButton : MonoBehaviour
{

	public UILevelPanelType type;

	public void ShowPanel ()
	{
		UILevelManager.instance.ShowPanel (type);
	}

	public void HidePanel ()
	{
		UILevelManager.instance.HidePanel (type);
	}

}
