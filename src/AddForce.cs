using UnityEngine;

public class AddForce : MonoBehaviour {
    private Rigidbody m_rigidBody;
    public Vector3 Dir = Vector3.forward;
    public float ForceFactor = 0.1f;
    public bool EnableForce = false;

    // Use this for initialization
    void Start () {
        // A Rigidbody must be on the same object, or Update throws while EnableForce is on.
        m_rigidBody = gameObject.GetComponent<Rigidbody>();
    }
	
	// Update is called once per frame
	void Update () {
        if(EnableForce)
        {
            // Force is applied every rendered frame, so the total force depends on the frame rate.
            m_rigidBody.AddForce(Dir* ForceFactor);
        }
	}
}
