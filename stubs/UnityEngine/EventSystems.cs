// Stand-in for the game engine's event system (UnityEngine.EventSystems): the handler interfaces,
// PointerEventData, and Pointer, which the start uses as the player's mouse on named objects. A
// click or a drag reaches only an active object whose Image (if it has one) is a raycast target; a
// click goes to the nearest click handler (a Button among them) on the object or above it; a drag
// starts there, drops on the nearest drop handler of the target, then ends on the dragged object;
// each takes a tap's moment of game time; enter and exit follow the pointer. Not the engine: there is no raycasting over screen positions.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public GameObject pointerDrag;
        public GameObject pointerEnter;
        public Vector2 position;
        public InputButton button;
    }

    public static class Pointer
    {
        static readonly List<GameObject> hovered = new List<GameObject>();

        /// <summary>The game time a click or a drop takes, as a finger's tap would.</summary>
        public const float TapSeconds = 0.3f;

        static T Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                T h = t.gameObject.GetComponents<T>().FirstOrDefault(c => !(c is Behaviour b) || b.enabled);
                if (h != null) return h;
            }
            return null;
        }

        /// <summary>A tap's moment of game time; a scene load ends it, so that the new scene is met at its start.</summary>
        static void Tap()
        {
            int scene = Engine.ActiveScene.handle;
            for (float t = 0; t < TapSeconds - 1e-4f && Engine.ActiveScene.handle == scene; t += Engine.FrameLength) Engine.Frame();
        }

        /// <summary>Moves the pointer over an object: exit for what it leaves, enter for what it reaches.</summary>
        public static void MoveTo(GameObject go)
        {
            List<GameObject> chain = new List<GameObject>();
            for (Transform t = go ? go.transform : null; t != null; t = t.parent) chain.Add(t.gameObject);
            PointerEventData data = new PointerEventData { pointerEnter = go };
            foreach (GameObject left in hovered.Where(h => !chain.Contains(h)).ToList())
                if (left) foreach (IPointerExitHandler h in left.GetComponents<IPointerExitHandler>()) Engine.Guard(() => h.OnPointerExit(data));
            foreach (GameObject reached in chain.Where(c => !hovered.Contains(c)).Reverse().ToList())
                foreach (IPointerEnterHandler h in reached.GetComponents<IPointerEnterHandler>()) Engine.Guard(() => h.OnPointerEnter(data));
            hovered.Clear();
            hovered.AddRange(chain);
            if (go) Input.mousePosition = go.transform.position;
        }

        /// <summary>A left click: the button goes down for one frame, then the click reaches its handler
        /// and a tap's moment passes. Returns false when nothing there takes the click.</summary>
        public static bool Click(GameObject go)
        {
            if (!go || !go.activeInHierarchy) return false;
            Image image = go.GetComponent<Image>();
            if (image != null && !image.raycastTarget) return false;
            MoveTo(go);
            Input.PressMouseButton(0);
            Engine.Frame();
            IPointerClickHandler handler = go.activeInHierarchy ? Handler<IPointerClickHandler>(go) : null;
            if (handler == null) { Engine.Frame(); return false; }
            Button button = handler as Button;
            bool taken = button == null || (button.interactable && button.isActiveAndEnabled);
            PointerEventData data = new PointerEventData { pointerEnter = go, position = go.transform.position };
            Engine.Guard(() => handler.OnPointerClick(data));
            Tap();
            return taken;
        }

        /// <summary>Drags an object onto a target. Returns false when the object cannot be dragged.</summary>
        public static bool Drag(GameObject go, GameObject target)
        {
            if (!go || !go.activeInHierarchy) return false;
            Image image = go.GetComponent<Image>();
            if (image != null && !image.raycastTarget) return false;
            IBeginDragHandler begin = Handler<IBeginDragHandler>(go);
            IDragHandler drag = Handler<IDragHandler>(go);
            if (begin == null && drag == null) return false;
            GameObject dragged = ((Component)(begin ?? (object)drag)).gameObject;
            MoveTo(go);
            PointerEventData data = new PointerEventData { pointerDrag = dragged, position = go.transform.position };
            if (begin != null) Engine.Guard(() => begin.OnBeginDrag(data));
            if (target)
            {
                Input.mousePosition = target.transform.position;
                data.position = target.transform.position;
            }
            if (drag != null) Engine.Guard(() => drag.OnDrag(data));
            Engine.Frame();
            if (target && target.activeInHierarchy)
            {
                MoveTo(target);
                IDropHandler drop = Handler<IDropHandler>(target);
                if (drop != null) Engine.Guard(() => drop.OnDrop(data));
            }
            IEndDragHandler end = Handler<IEndDragHandler>(dragged);
            if (end != null) Engine.Guard(() => end.OnEndDrag(data));
            Tap();
            return true;
        }
    }
}
