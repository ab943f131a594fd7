// Stand-in for Unity's UnityEngine.RectTransform, Canvas and Sprite (not the real engine): centre anchors and pivot only.

namespace UnityEngine
{
    // anchoredPosition is localPosition's x,y (anchors and pivot at the centre); sizeDelta zero on an axis = the parent's size.
    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_SizeDelta;

        public Vector2 anchoredPosition
        {
            get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Rect rect
        {
            get
            {
                var p = parent as RectTransform;
                Vector2 ps = p != null ? p.rect.size : new Vector2(Screen.width, Screen.height);
                if (p == null && GetComponent<Canvas>() != null)
                {
                    return new Rect(-ps.x / 2, -ps.y / 2, ps.x, ps.y);
                }
                // Unity, with centre anchors, gives a rect of exactly sizeDelta, so a zero axis
                // stays zero; this stub uses the parent's or the screen's size there instead.
                float w = m_SizeDelta.x != 0 ? m_SizeDelta.x : ps.x, h = m_SizeDelta.y != 0 ? m_SizeDelta.y : ps.y;
                return new Rect(-w / 2, -h / 2, w, h);
            }
        }

        public Rect screenRect // host only: screen pixels, y up from the bottom-left; a root Canvas is the whole screen
        {
            get { ScreenRect(out Rect r, out Vector2 s); return r; }
        }

        private void ScreenRect(out Rect r, out Vector2 scale)
        {
            var p = parent as RectTransform;
            Rect pr;
            Vector2 ps;
            if (p != null)
            {
                p.ScreenRect(out pr, out ps);
            }
            else
            {
                pr = new Rect(0, 0, Screen.width, Screen.height);
                ps = new Vector2(1, 1);
                if (GetComponent<Canvas>() != null)
                {
                    r = pr;
                    scale = ps;
                    return;
                }
            }
            Vector3 ls = localScale;
            Vector2 pos = anchoredPosition;
            scale = new Vector2(ps.x * ls.x, ps.y * ls.y);
            float w = Mathf.Abs(m_SizeDelta.x != 0 ? m_SizeDelta.x * scale.x : pr.width * ls.x);
            float h = Mathf.Abs(m_SizeDelta.y != 0 ? m_SizeDelta.y * scale.y : pr.height * ls.y);
            float cx = pr.x + pr.width / 2 + pos.x * ps.x, cy = pr.y + pr.height / 2 + pos.y * ps.y;
            r = new Rect(cx - w / 2, cy - h / 2, w, h);
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // Ignores its arguments and returns an empty sprite, unlike Unity, which cuts one from
            // the texture.
            return new Sprite();
        }
    }
}
