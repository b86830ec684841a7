/*
 * Each frame, casts a line from this object to EndTr against the checktrack layer and tests a thin
 * box at this object's position against the same layer. Hit, GetDis and InHit expose the latest
 * results, so they hold the previous frame's values until this Update runs.
 */
using UnityEngine;
public enum LineDir { 
RIGHT,
LEFT
}
public class AICameraCheck : MonoBehaviour {

    private bool isHit = false;
    private bool isInHit = false;
    /// <summary>
    /// Returns 0 when the last linecast missed, so a miss and a zero-distance hit read the same;
    /// check Hit to tell them apart.
    /// </summary>
    public float GetDis
    {
        get
        {
            if (isHit)
            {
                return hit.distance;
            }
            return 0;
        }
    }

    public bool Hit
    {
        get
        {
            return isHit;
        }
    }

    public bool InHit
    {
        get
        {
            return isInHit;
        }
    }

    public LineDir LOR;
    public Transform EndTr;

    private RaycastHit hit;
    private RaycastHit inHit;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 endVector = Vector3.right;
        if (LOR==LineDir.RIGHT)
        {
            endVector = Vector3.right;
        }
        else
        {
            endVector = Vector3.left;
        }

        isHit = Physics.Linecast(transform.position, EndTr.position, out hit, LayerMask.GetMask("checktrack"));
        if (isHit)
        {
            Debug.DrawLine(transform.position, hit.point, Color.green);
        }

        // CheckBox takes half extents, so the tested box is 0.04 wide, 2 tall and 0.04 deep,
        // centred here with no rotation.
        isInHit = Physics.CheckBox(transform.position, new Vector3(0.02f, 1.0f, 0.02f), Quaternion.Euler(Vector3.zero), LayerMask.GetMask("checktrack"));
    }
}
