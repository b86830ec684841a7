// Stand-in for Unity's UI layout and graphics: RectTransform (rect from anchors, pivot and parent),
// RectTransformUtility (screen/rect conversions through the camera), Canvas, CanvasGroup, and the
// UI graphics Graphic, MaskableGraphic, Text, Image, RawImage, GraphicRaycaster, GridLayoutGroup.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    /// <summary>
    /// The pivot's local position is the parent's rect point between the anchors (lerped by pivot) plus
    /// anchoredPosition; the size is the parent's size times the anchor span plus sizeDelta.
    /// </summary>
    public class RectTransform : Transform
    {
        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        private Rect ParentRect
        {
            get { RectTransform p = parent as RectTransform; return p != null ? p.rect : Rect.zero; }
        }

        private Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                return new Vector2(pr.x + pr.width * Mathf.LerpUnclamped(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x),
                    pr.y + pr.height * Mathf.LerpUnclamped(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
            }
        }

        /// <summary>
        /// localPosition is what is stored here, so resizing the parent changes the child's
        /// anchoredPosition and leaves its position; in Unity anchoredPosition is kept and the
        /// child moves.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - AnchorReference; }
            set { Vector2 r = AnchorReference; localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z); }
        }

        public Vector2 anchorMin { get { return m_AnchorMin; } set { Vector2 a = anchoredPosition; m_AnchorMin = value; anchoredPosition = a; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { Vector2 a = anchoredPosition; m_AnchorMax = value; anchoredPosition = a; } }
        public Vector2 pivot { get { return m_Pivot; } set { Vector2 a = anchoredPosition; m_Pivot = value; anchoredPosition = a; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        public Rect rect
        {
            get
            {
                Rect pr = ParentRect;
                Vector2 size = new Vector2(pr.width * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x, pr.height * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

    }

    public static class RectTransformUtility
    {
        /// <summary>Without a camera (overlay canvas) a screen point is a world point looking along +z.</summary>
        private static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
        {
            return cam != null ? cam.ScreenPointToRay(screenPos) : new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
        }

        /// <summary>Where the screen point's ray meets the rect's plane; false when it misses the plane.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Ray ray = ScreenPointToRay(cam, screenPoint);
            Vector3 normal = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(denom) < 1e-6f)
            {
                return false;
            }
            float t = Vector3.Dot(rect.position - ray.origin, normal) / denom;
            if (cam != null && t < 0)
            {
                return false;
            }
            worldPoint = ray.GetPoint(t);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world))
            {
                return false;
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
        }
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
    }

    /// <summary>Alpha, interactable and raycast blocking for its object and children (Selectable and GraphicRaycaster read it).</summary>
    public class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }

        /// <summary>False when a group on the object or its parents (up to one ignoring its parents) says no.</summary>
        internal static bool Allows(Transform t, bool raycast)
        {
            for (; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled)
                    {
                        continue;
                    }
                    if (!(raycast ? g.blocksRaycasts : g.interactable))
                    {
                        return false;
                    }
                    if (g.ignoreParentGroups)
                    {
                        return true;
                    }
                }
            }
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>True when the screen point falls inside this graphic's rect.</summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            // The rect test is done here; in Unity the GraphicRaycaster tests the rect, and
            // Graphic.Raycast only asks the object's raycast filters such as CanvasGroup and
            // masks.
            return rectTransform != null && RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
    }

    /// <summary>
    /// Nothing is added here, so Mask and RectMask2D clipping play no part in raycasts; in Unity
    /// this class supports masking.
    /// </summary>
    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        private string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        /// <summary>Pixels whose alpha is below this do not take raycasts (read from the sprite's texture when it has pixels).</summary>
        public float alphaHitTestMinimumThreshold { get; set; }

        public override bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!base.Raycast(sp, eventCamera))
            {
                return false;
            }
            Texture2D tex = sprite != null ? sprite.texture : null;
            if (alphaHitTestMinimumThreshold <= 0 || tex == null || !tex.HasPixels)
            {
                return true;
            }
            Vector2 local;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, sp, eventCamera, out local);
            Rect r = rectTransform.rect, s = sprite.rect;
            float u = (local.x - r.x) / r.width, v = (local.y - r.y) / r.height;
            // The point maps linearly onto the sprite rect and the nearest pixel is read; Unity
            // samples bilinearly and adjusts for sliced, tiled and aspect-preserving images.
            return tex.GetPixel((int)(s.x + u * s.width), (int)(s.y + v * s.height)).a >= alphaHitTestMinimumThreshold;
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    /// <summary>Hits the raycast-target graphics of its canvas; later in the hierarchy is on top.</summary>
    public class GraphicRaycaster : BaseRaycaster
    {
        public override Camera eventCamera
        {
            // A world-space canvas with no worldCamera gets null here; Unity's raycaster falls
            // back to Camera.main for it.
            get { Canvas c = GetComponent<Canvas>(); return c == null || c.renderMode == RenderMode.ScreenSpaceOverlay ? null : c.worldCamera; }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            int order = 0;
            Walk(transform, eventData, resultAppendList, ref order, eventCamera);
        }

        private void Walk(Transform t, PointerEventData e, List<RaycastResult> results, ref int order, Camera cam)
        {
            if (!t.gameObject.activeInHierarchy || (t != transform && t.GetComponent<GraphicRaycaster>() != null))
            {
                return;
            }
            foreach (Graphic g in t.GetComponents<Graphic>())
            {
                order++;
                if (g.raycastTarget && g.isActiveAndEnabled && CanvasGroup.Allows(t, true) && g.Raycast(e.position, cam))
                {
                    Canvas c = GetComponent<Canvas>();
                    results.Add(new RaycastResult
                    {
                        gameObject = g.gameObject,
                        module = this,
                        depth = (c != null ? c.sortingOrder : 0) * 100000 + order
                    });
                }
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Walk(t.GetChild(i), e, results, ref order, cam);
            }
        }
    }

    /// <summary>Only named by the bindings' type list.</summary>
    public class GridLayoutGroup : UIBehaviour
    {
    }
}
