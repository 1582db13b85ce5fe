using UnityEngine;
using System.Collections;

[RequireComponent(typeof (ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	void OnEnable()
	{
		// Restarts on each enable, so reused objects check again.
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive ()
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();
		
		while(ps != null)
		{
			yield return new WaitForSeconds(0.5f); //To preserve performance (waiting every cycle for particles to die vs. checking every cycle), it's up to you if you want to switch to Update()
			
			// Passing true also counts child systems, so removal waits for every child.
			if(!ps.IsAlive(true))
			{
				if(OnlyDeactivate)
				{
					this.gameObject.SetActive(false);
				}
				else
					GameObject.Destroy(this.gameObject);
				
				break;
			}
		}
	}
}
