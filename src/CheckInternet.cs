using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Watches the network and tells the screens when the connection goes or comes back; a newly
/// loaded screen is told the current state.
/// </summary>
public class CheckInternet : MonoBehaviour
{
    public delegate void ConnectionAction();
    public static event ConnectionAction OnNoConnection;
    public static event ConnectionAction OnWithConnection;

    private bool connected = true;
    private string sceneName;

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        bool now = Application.internetReachability != NetworkReachability.NotReachable;
        string scene = SceneManager.GetActiveScene().name;
        if (now == connected && scene == sceneName)
        {
            return;
        }

        connected = now;
        sceneName = scene;
        if (!connected && OnNoConnection != null)
        {
            OnNoConnection();
        }
        else if (connected && OnWithConnection != null)
        {
            OnWithConnection();
        }
    }
}
