/*
 * Shows a score label that floats above this object on a UI canvas. Start must run first: it finds
 * the camera tagged modelcamera, the main camera, and the main camera's child named Canvas.
 * InitShowText builds the label only once, inside the ResourcesManager load callback. After that,
 * Update places it every frame, SetShowText hides or shows it, and DeleteText destroys it,
 * including on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckName : MonoBehaviour
{
    public string NowName = null;
    Camera m_ModelCamera;
    Camera m_UICamera;
    Transform m_UICanvasTr;
    protected Text m_ShowText = null;

    void Start()
    {
        m_ModelCamera = GameObject.FindGameObjectWithTag("modelcamera").GetComponent<Camera>();
        m_UICamera = Camera.main;
        m_UICanvasTr = m_UICamera.transform.Find("Canvas");
    }

    public virtual void Update()
    {
        if (m_ShowText != null)
        {
            // Takes the point 2.5 units above the object, finds it on screen through the model
            // camera, then turns that screen point back into the UI camera's world space.
            Vector3 pos = m_ModelCamera.WorldToScreenPoint(transform.position + Vector3.up * 2.5f);
            pos = m_UICamera.ScreenToWorldPoint(pos);
            m_ShowText.transform.position = pos;
        }
    }

    public void InitShowText(int score)
    {
        if (m_ShowText == null)
        {
            SingletonMono<ResourcesManager>.I.Load("prefab/UI/GameViewUI", "showScore", (obj) =>
            {
                var go = GameObject.Instantiate(obj as GameObject);
                m_ShowText = go.GetComponent<Text>();
                m_ShowText.transform.SetParent(m_UICanvasTr);
                m_ShowText.transform.localScale = Vector3.one;
                m_ShowText.transform.SetAsFirstSibling();
                // A negative score already carries its minus sign, and zero or more gets a plus: 5
                // shows "+5" and 0 shows "+0".
                m_ShowText.text = score < 0 ? StringUtil.AppendFormat("{0}", score) : StringUtil.AppendFormat("+{0}", score);
                // Zero falls to the else branch, so it takes the same colour as negative scores.
                if (score > 0)
                {
                    m_ShowText.color = new Color(0, 1, 1, 1);
                }
                else
                {
                    m_ShowText.color = new Color(1, 0, 0.39215687f, 1);
                }

            }, AssetType.GameObjct);
        }

    }

    public void SetShowText(bool state)
    {
        if (m_ShowText != null)
        {
            m_ShowText.gameObject.SetActive(state);
        }
    }

    private void OnDestroy()
    {
        DeleteText();
    }

    public void DeleteText()
    {
        if (m_ShowText != null)
        {
            Object.Destroy(m_ShowText.gameObject);
        }
    }
}
