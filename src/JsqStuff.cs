using UnityEngine;

/// <summary>
/// Holds two references only; Start and Update do nothing.
/// </summary>
public class JsqStuff : MonoBehaviour
{
    public GameObject Jsq;
    public GameObject Door;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
