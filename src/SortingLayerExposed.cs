using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a sorting layer name. It has no behaviour yet.
/// </summary>
public class SortingLayerExposed : MonoBehaviour
{
    public string sortingLayer;
    Image renderer;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
