using UnityEngine;

public class TestModelMgr : MonoBehaviour
{
    public Rigidbody target;
    public float Rate = 1;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        // Each click pushes target to its own left with force 10 times Rate for one physics step,
        // e.g. Rate 2 gives 20.
        if (GUI.Button(new Rect(0, 0, 100, 50), "left addforce"))
        {
            target.AddRelativeForce(Vector3.left * 10 * Rate, ForceMode.Force);
        }
    }
}
