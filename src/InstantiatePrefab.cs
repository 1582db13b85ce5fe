using UnityEngine;

/// <summary>
/// Instantiates the prefab under this transform and recenters it a second later.
/// </summary>
public class InstantiatePrefab : MonoBehaviour
{
    public GameObject prefab;
    GameObject prefabInstantiated;
    // Start is called before the first frame update
    void Start()
    {
        prefabInstantiated = Instantiate(this.prefab, this.transform);
        // Repositions after one second rather than on spawn.
        Invoke("Recolocate", 1);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Recolocate()
    {
        prefabInstantiated.transform.localPosition = new Vector3(0, 0, 0);
    }
}
