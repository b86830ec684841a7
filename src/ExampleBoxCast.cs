using UnityEngine;

/// <summary>
/// Each physics step sweeps a box forward from the collider's bounds centre and logs the first hit
/// within m_MaxDistance.
/// </summary>
public class ExampleBoxCast : MonoBehaviour
{
    float m_MaxDistance;
    float m_Speed;
    bool m_HitDetect;
    Collider m_Collider;
    RaycastHit m_Hit;
    Vector3 m_size;
    //Use the OnDrawGizmos function to draw things to the Scene view
    //Uses the initial Vector3 as the center (this point), direction of the Vector3 m_size Vector3 to apply to the BoxCast, m_Hit to contain information of what was hit, an initial Quaternion.identity for rotation, and the max distance the ray should check.

    void Start()
    {
        m_MaxDistance = 2f;
        m_Speed = 20f;
        m_Collider = GetComponent<Collider>();
        // BoxCast reads this as half extents, so the swept box measures 5 x 3 x 6.
        m_size = new Vector3(2.5f, 1.5f, 3);
    }

    void Update()
    {
        //Allow the player to use the WASD keys to control the GameObject in the Scene view
        float x = Input.GetAxis("Horizontal") * m_Speed;
        float z = Input.GetAxis("Vertical") * m_Speed;

        // The movement is not scaled by frame time, so full axis input moves 20 units every frame.
        transform.Translate(new Vector3(x, 0, z));
    }
    private void FixedUpdate()
    {
        // The cast result is kept in fields for OnDrawGizmos to read.
        m_HitDetect = Physics.BoxCast(m_Collider.bounds.center, m_size, transform.forward, out m_Hit, transform.rotation, m_MaxDistance);
        if (m_HitDetect)
        {
            Debug.Log("Hit : " + m_Hit.collider.name);
        }
    }

    void OnDrawGizmos()
    {
        //Draw a Ray forward from GameObject toward the maximum distance
        Gizmos.color = Color.red;
        //Check if there has been a hit yet

        if (m_HitDetect)
        {
            //Draw a Ray forward from GameObject toward the hit
            Gizmos.DrawRay(transform.position, transform.forward * m_Hit.distance);
            //Draw a cube that extends to where the hit exists
            Gizmos.DrawWireCube(transform.position + transform.forward * m_Hit.distance, m_size * 2);
        }
        //If there hasn't been a hit yet, draw the ray at the maximum distance
        else
        {
            //Draw a Ray forward from GameObject toward the maximum distance
            Gizmos.DrawRay(transform.position, transform.forward * m_MaxDistance);
            //Draw a cube at the maximum distance
            Gizmos.DrawWireCube(transform.position + transform.forward * m_MaxDistance, m_size * 2);

        }
    }
}
