// Stand-in for Unity's UI graphics (not the real engine): Graphic, Image, RawImage, Text, mesh effects, GraphicRaycaster.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        internal readonly List<UIVertex> m_Verts = new List<UIVertex>();
        internal readonly List<int> m_Indices = new List<int>();

        public void Clear()
        {
            m_Verts.Clear();
            m_Indices.Clear();
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_Indices)
            {
                stream.Add(m_Verts[i]);
            }
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            foreach (var v in verts)
            {
                m_Indices.Add(m_Verts.Count);
                m_Verts.Add(v);
            }
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public Graphic graphic
        {
            get { return GetComponent<Graphic>(); }
        }

        public abstract void ModifyMesh(VertexHelper vh);

        private void OnEnable()
        {
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
        }

        private void OnDisable()
        {
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
        }
    }

    // The mesh is one quad of the rect, rebuilt at once when enabled or changed, then passed through the enabled mesh effects.
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        public List<Color32> meshColors { get; private set; } = new List<Color32>(); // host only: vertex colours after the mesh effects

        public virtual Color color
        {
            get { return m_Color; }
            set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>
        /// Unity returns at once when the graphic is not active and enabled. This stub rebuilds the
        /// mesh and meshColors even for an inactive or disabled graphic.
        /// </summary>
        public virtual void SetVerticesDirty()
        {
            var rt = rectTransform;
            Rect r = rt != null ? rt.rect : new Rect(-50, -50, 100, 100);
            Color32 c = color;
            var vh = new VertexHelper();
            foreach (var (x, y) in new[] { (r.xMin, r.yMin), (r.xMin, r.yMax), (r.xMax, r.yMax), (r.xMax, r.yMin) })
            {
                vh.m_Verts.Add(new UIVertex { position = new Vector3(x, y, 0), color = c });
            }
            vh.m_Indices.AddRange(new[] { 0, 1, 2, 2, 3, 0 });
            foreach (var effect in GetComponents<BaseMeshEffect>())
            {
                if (effect.enabled)
                {
                    effect.ModifyMesh(vh);
                }
            }
            meshColors = vh.m_Verts.ConvertAll(v => v.color);
        }

        private void OnEnable()
        {
            SetVerticesDirty();
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { if (m_Sprite == value) return; m_Sprite = value; SetVerticesDirty(); }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { float v = Mathf.Clamp01(value); if (m_FillAmount == v) return; m_FillAmount = v; SetVerticesDirty(); }
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { if (m_Texture == value) return; m_Texture = value; SetVerticesDirty(); }
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { value = value ?? ""; if (m_Text == value) return; m_Text = value; SetVerticesDirty(); }
        }
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        // The active Graphics with raycastTarget under this canvas whose screen rect holds the point, top (last drawn) first.
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            var graphics = new List<Graphic>();
            Collect(transform, graphics);
            for (int i = graphics.Count - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                // Unlike Unity, no CanvasGroup, mask or other ICanvasRaycastFilter on the graphic
                // or its parents can reject a hit here.
                if (g.enabled && g.raycastTarget && g.rectTransform != null && g.rectTransform.screenRect.Contains(eventData.position))
                {
                    resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
                }
            }
        }

        private static void Collect(Transform t, List<Graphic> list)
        {
            if (!t.gameObject.activeSelf)
            {
                return;
            }
            list.AddRange(t.GetComponents<Graphic>());
            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), list);
            }
        }
    }
}
