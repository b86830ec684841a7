/*
 * Lets the user select a scene object with a mouse release when a ray hits it on a configurable
 * layer, drag it across the ground at its current height, turn it or move it up and down with the
 * arrow keys, and hand it to a delete callback with the Delete key. Init must supply the camera
 * before any selection can happen. Selection toggles the same way as the car: one release selects,
 * the next release drops, and nothing can be selected while PltManager reports a run.
 */
using System;
using UnityEngine;

public class SelectObject : MonoBehaviour
{
    private bool m_Selected = false;
    private Camera m_MainCamera;
    private string m_LayerName = "obstacle";
    private Action<GameObject> m_DelAction;
    private RaycastHit m_Hit;
    private Vector3 m_PressMousePos;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void Init(Camera mainCamera, string layer, Action<GameObject> delAction)
    {
        m_MainCamera = mainCamera;
        // Replaces the default "obstacle" layer used by the selection raycast.
        m_LayerName = layer;
        m_DelAction = delAction;

    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            if (!m_Selected)
            {
                Select();
            }
            else
            {
                m_Selected = false;
            }
        }
        if (m_Selected)
        {
            MoveSelect(Input.mousePosition);
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                // Turns at a fixed 10 degrees per second, and the up and down keys move it at one
                // unit per second along its local axes.
                transform.Rotate(-Vector3.up * Time.deltaTime * 10);
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                transform.Rotate(Vector3.up * Time.deltaTime * 10);
            }
            if (Input.GetKey(KeyCode.UpArrow))
            {
                transform.Translate(Vector3.up * Time.deltaTime);
            }
            if (Input.GetKey(KeyCode.DownArrow))
            {
                transform.Translate(Vector3.down * Time.deltaTime);
            }
            // GetKey is true on every frame the key is held, so the delete callback can run on
            // several frames in a row.
            if (Input.GetKey(KeyCode.Delete))
            {
                if (m_DelAction != null)
                {
                    if (gameObject != null)
                    {
                        m_DelAction(gameObject);
                    }
                }
            }
        }
    }

    private void Select()
    {
        if (m_MainCamera == null)
        {
            Debug.LogError("没有设置 射线 camera");
            return;
        }
        if (m_Selected)
        {
            return;
        }
        Ray mouseRay = m_MainCamera.ScreenPointToRay(Input.mousePosition);
        // Only a hit on this object's own transform, within 500 units, selects it.
        bool isHit = Physics.Raycast(mouseRay, out m_Hit, 500, LayerMask.GetMask(m_LayerName));
        if (isHit && m_Hit.transform == transform)
        {
            m_Selected = true;
        }
        if (m_Selected)
        {
            // Selection is cancelled while PltManager reports a run.
            if (PltManager.IsValid() && PltManager.I.IsRun)
            {

                m_Selected = false;
                return;
            }
            m_PressMousePos = Input.mousePosition;
            ResetPos();
        }
        Debug.DrawLine(mouseRay.origin, mouseRay.GetPoint(500), Color.green);
    }

    public void ResetPos()
    {

    }

    private void MoveSelect(Vector3 mpos)
    {
        if (m_Selected)
        {
            Vector3 mouseViewport = m_MainCamera.ScreenToViewportPoint(Input.mousePosition);
            Vector3 objectViewport = m_MainCamera.WorldToViewportPoint(transform.position);

            Vector3 dragPos = new Vector3(mouseViewport.x, mouseViewport.y, objectViewport.z);
            dragPos = m_MainCamera.ViewportToWorldPoint(dragPos);
            // Only x and z follow the mouse at the object's current camera depth, so its height is
            // kept.
            transform.position = new Vector3(dragPos.x, transform.position.y, dragPos.z);
        }
    }
}
