using UnityEngine;

public class GrayCheck : MonoBehaviour
{
    bool isHit;
    private RaycastHit hit;
    public float Dis = 5f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Casts upward from Dis below to this point. Only "checktrack" surfaces under the sensor
        // count as on-track.
        isHit = Physics.Linecast(transform.position + -Vector3.up * Dis, transform.position, out hit, LayerMask.GetMask("checktrack"));
        if(isHit)
        {
            Debug.DrawLine(transform.position, transform.position + -Vector3.up * Dis, Color.green);
        }
    }

    public bool Hit
    {
        get
        {
            return isHit;
        }
    }
}
