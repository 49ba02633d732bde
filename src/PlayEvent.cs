using AK.Wwise;

/// <summary>
/// Posts the serialized Wwise event on this GameObject when PostEvent is called, e.g. from a UI
/// event.
/// </summary>
public class PlayEvent : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private AK.Wwise.Event audioEvent;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PostEvent()
    {
        audioEvent.Post(gameObject);
    }
}
