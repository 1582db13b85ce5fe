using UnityEngine;

/// <summary>
/// Raises OnCometActive every frame while it lives and destroys itself after 2 seconds.
/// </summary>
public class Comet : MonoBehaviour
{
    public delegate void CometAction();
    public static CometAction OnCometActive;
    public static CometAction OnCometDisabled;

    // Start is called before the first frame update
    void Start()
    {
        Invoke("DestroyComet", 2);
    }

    // Update is called once per frame
    void Update()
    {
        // Throws if no listener is subscribed, since the delegate is called without a null check.
        OnCometActive();
    }

    private void DestroyComet()
    {
        OnCometDisabled();
        Destroy(this.gameObject);
    }
}
