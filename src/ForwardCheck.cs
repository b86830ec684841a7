/*
 * Each frame casts a ray from this object along CarTr's forward, up to Dis, against the
 * "modelname" layer. It stores the result for Hit, HitInfo and HitName, and draws the full ray
 * length in green for debugging.
 */
using UnityEngine;

public class ForwardCheck : MonoBehaviour
{
    public Transform CarTr;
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
        isHit = Physics.Raycast(transform.position, CarTr.forward, out hit, Dis, LayerMask.GetMask("modelname"));
        Debug.DrawLine(transform.position, transform.position + CarTr.forward * Dis, Color.green);
    }

    public RaycastHit HitInfo
    {
        get { return hit; }
    }

    public string HitName
    {
        get
        {
            if(Hit && hit.transform != null)
            {
                // A hit object must carry a CheckName component, since its result is dereferenced
                // directly.
                return hit.transform.GetComponent<CheckName>().NowName;
            }
            return null;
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
