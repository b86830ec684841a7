/*
 * Acts as one contact sensor of the gripper. While a collider on the "pickup" layer stays in its
 * trigger, it records that object and its Rigidbody and sets StayState. Any trigger exit clears
 * StayState, whatever the collider's layer. GripperController reads and clears the recorded
 * references.
 */
using UnityEngine;

public class GripperItem : MonoBehaviour
{
    public bool StayState;
    private GameObject pickupObj;
    private Rigidbody pickupRg;
    private Transform pickUpParentTr;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public GameObject NowPickUpObj
    {
        get { return pickupObj; }
        set { pickupObj = value; }
    }

    public Rigidbody NowPickUpRg
    {
        get { return pickupRg; }
        set { pickupRg = value; }
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("pickup"))
        {
            pickupObj = other.gameObject;
            // The Rigidbody is null when the object has none; SetAllPickup checks it separately
            // from the object.
            pickupRg = pickupObj.gameObject.GetComponent<Rigidbody>();
            StayState = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        StayState = false;
    }
}
