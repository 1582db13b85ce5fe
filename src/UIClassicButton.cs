/*
 * Forwards show and hide requests for its configured panel type to the ClassicMenuUIManager
 * instance.
 */
using UnityEngine;

public class UIClassicButton : MonoBehaviour
{	
	public ClassicUIPanelType type;

	public void ShowPanel ()
	{
		ClassicMenuUIManager.instance.ShowPanel (type);
	}

	public void HidePanel ()
	{
		ClassicMenuUIManager.instance.HidePanel (type);
	}

}
