// Stand-in for the Unity engine: pointer event data, handler interfaces and the EventSystem's one pointer (a touch).
using System;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public GameObject pointerEnter;
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    /// <summary>Stand-in only: the pointer the host and the tests move, sending what Unity's EventSystem would.</summary>
    public static class Pointer
    {
        static GameObject entered, pressed;
        static bool dragged;

        internal static void Reset()
        {
            entered = pressed = null;
            dragged = false;
        }

        /// <summary>Active in hierarchy, with no CanvasGroup on it or above it whose blocksRaycasts is false.</summary>
        public static bool Reaches(GameObject go)
        {
            // Nothing else decides a hit here. Unity also needs a Graphic with raycastTarget, lets
            // only the topmost hit receive the event, and stops the CanvasGroup walk at a group
            // with ignoreParentGroups.
            if (go == null || !go.activeInHierarchy) return false;
            for (var t = go.transform; t is object; t = t.parent)
            {
                if (t.GetComponent<CanvasGroup>() is CanvasGroup g && g.enabled && !g.blocksRaycasts) return false;
            }
            return true;
        }

        public static bool Click(GameObject go)
        {
            if (!Press(go)) return false;
            var e = new PointerEventData { pointerEnter = go };
            pressed = null;
            Send<IPointerUpHandler>(go, true, h => h.OnPointerUp(e));
            Send<IPointerClickHandler>(go, true, h => h.OnPointerClick(e));
            return true;
        }

        public static bool Press(GameObject go)
        {
            if (!Reaches(go)) return false;
            Enter(go);
            pressed = go;
            dragged = false;
            var e = new PointerEventData { pointerEnter = go };
            Send<IPointerDownHandler>(go, true, h => h.OnPointerDown(e));
            return true;
        }

        public static bool Drag(GameObject go)
        {
            // Each call sends OnDrag at once, with no drag threshold and without the begin-drag
            // message Unity sends first.
            if (pressed == null || !Reaches(go)) return false;
            Enter(go);
            dragged = true;
            var e = new PointerEventData { pointerEnter = go };
            Send<IDragHandler>(pressed, true, h => h.OnDrag(e));
            return true;
        }

        public static void Release()
        {
            // Release never sends OnPointerClick, even when the pointer is still on the pressed
            // object, where Unity would send one. Click gives a full tap.
            if (pressed == null) return;
            var e = new PointerEventData { pointerEnter = entered };
            Send<IPointerUpHandler>(pressed, true, h => h.OnPointerUp(e));
            if (dragged) Send<IEndDragHandler>(pressed, true, h => h.OnEndDrag(e));
            pressed = null;
            dragged = false;
        }

        static void Enter(GameObject go)
        {
            if (ReferenceEquals(entered, go)) return;
            if (entered != null)
            {
                var x = new PointerEventData { pointerEnter = entered };
                Send<IPointerExitHandler>(entered, false, h => h.OnPointerExit(x));
            }
            entered = go;
            var e = new PointerEventData { pointerEnter = go };
            Send<IPointerEnterHandler>(go, false, h => h.OnPointerEnter(e));
        }

        static bool Ok(object h) => h is Component c && !c.destroyed && c.go.activeInHierarchy && !(c is Behaviour b && !b.enabled);

        /// <summary>To the handlers on go, or (up) on the first object from go up through its parents that has one.</summary>
        static void Send<T>(GameObject go, bool up, Action<T> call)
        {
            for (var t = go.transform; t is object; t = up ? t.parent : null)
            {
                var hs = t.go.comps.OfType<T>().Where(h => Ok(h)).ToList();
                if (hs.Count == 0) continue;
                foreach (var h in hs)
                {
                    try
                    {
                        call(h);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                }
                return;
            }
        }
    }
}
