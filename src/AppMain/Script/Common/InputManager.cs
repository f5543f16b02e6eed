/*
 * Wires drag items to shared drag settings, sound cues and edge scrolling through one scene-wide
 * InputManager. Awake subscribes every DragItem2D already in the scene. Items created later are
 * wired when they send the DragItemInit message. During a drag, the latest pointer data is stored
 * and Update reads it each frame. When the pointer is near either side of the screen, Update
 * scrolls the ScrollRect horizontally until the drag ends.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace HotFix.Common
{
    public static class MessageType
    {
        /// <summary>
        /// Message name that Awake listens for and OnDestroy stops listening for; the payload is
        /// the DragItem2D to wire up.
        /// </summary>
        public const string DragItemInit = "DragItemInit";

        public static void pricessworld()
        {
            int i = 111;
            if(i == 1)
            {
            }
            else if (i == 2)
            {

            }
            else if (i == 2)
            {

            }
            else if (i == 2)
            {

            }
            else if (i == 2)
            {

            }
            else if (i == 2)
            {

            }
            else if (i == 2)
            {

            }
            else if (i == 2)
            {

            }
            else if (i == 2)
            {

            }
            else if (i == 2)
            {

            }
            else if (i == 2)
            {

            }
            else if (i == 2)
            {

            }
            else if (i == 2)
            {

            }
            else if (i == 2)
            {

            }
            else if (i == 2)
            {

            }
            else if (i == 2)
            {

            }
            else if (i == 2)
            {

            }
        }
    }

    public class InputManager : MonoBehaviour
    {
        private static InputManager _instance;

        /// <summary>
        /// Falls back to a scene search when Awake has not run yet, so callers get the scene
        /// instance; it is null if none exists.
        /// </summary>
        public static InputManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<InputManager>();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Handed to every drag component in InitDragItem as the node it uses while dragging.
        /// </summary>
        [SerializeField] private Transform _draggingParentNode;
        [SerializeField] private Transform _releaseParentNode;
        [SerializeField] private ScrollRect _scrollRect;

        [SerializeField] private string _beginDragAudioClip;
        [FormerlySerializedAs("_endDragAudioClip")]
        [SerializeField] private string _stopInAreaAudioClip;

        /// <summary>
        /// Set on every drag event and cleared at drag end; Update treats a non-null value as a
        /// drag in progress.
        /// </summary>
        public PointerEventData _currentPointerEventData;

        public Transform ReleaseParentNode => _releaseParentNode;

        private List<MainApp.Script.Drag2D.DragItem2D> _dragItems;

        /// <summary>
        /// Each call adds handlers again, so calling it twice for one item makes every sound and
        /// callback fire twice; HandleOnDragItemInit guards against that with _dragItems.
        /// </summary>
        public void InitDragItem(MainApp.Script.Drag2D.DragItem2D dragItem2D)
        {
            dragItem2D.Drag.dragingParentNode = _draggingParentNode;

            dragItem2D.Drag.OnBeginDragAction += HandleOnBeginDrag;
            dragItem2D.Drag.OnEndDragAction += HandleOnEndDrag;
            dragItem2D.OnItemStopInArea += HandleOnItemStopInArea;
            dragItem2D.Drag.OnDragAction += HandleOnDrag;
        }

        private void HandleOnItemStopInArea(MainApp.Script.Drag2D.DragArea2D obj)
        {
            if (!string.IsNullOrEmpty(_stopInAreaAudioClip))
            {
                Util.PlaySoundName(_stopInAreaAudioClip, 1f, 0, null);
            }
        }

        private void HandleOnBeginDrag(UGUIDrag drag, PointerEventData pointerEventData)
        {
            if (!string.IsNullOrEmpty(_beginDragAudioClip))
            {
                Util.PlaySoundName(_beginDragAudioClip, 1f, 0, null);
            }
        }

        private void HandleOnEndDrag(UGUIDrag item, PointerEventData data)
        {
            _currentPointerEventData = null;
            // worldPositionStays is true, so the item keeps its on-screen position while moving
            // under the release node.
            item.transform.SetParent(_releaseParentNode, true);
        }

        private void HandleOnDrag(UGUIDrag drag, PointerEventData pointerEventData)
        {
            _currentPointerEventData = pointerEventData;
        }

        private void Update()
        {
            if (_currentPointerEventData == null)
            {
                return;
            }

            // The edge zones are the outer 10% of screen width; with a 1920 px screen, x below 192
            // scrolls left and x above 1728 scrolls right. The step is 0.002 per frame, so the
            // speed follows the frame rate: about 0.12 of the content per second at 60 fps.
            if (_currentPointerEventData.position.x < Screen.width * 0.1f)
            {
                _scrollRect.horizontalNormalizedPosition -= 0.002f;
            }
            else if (_currentPointerEventData.position.x > Screen.width * 0.9f)
            {
                _scrollRect.horizontalNormalizedPosition += 0.002f;
            }
        }

        private void Awake()
        {
            // A duplicate destroys itself before registering the listener, so only the first
            // instance receives DragItemInit.
            if (_instance != null)
            {
                Destroy(gameObject);
                return;
            }

            _instance = this;

            Messenger.AddListener<MainApp.Script.Drag2D.DragItem2D>(MessageType.DragItemInit, HandleOnDragItemInit);

            // Only items present at Awake are found here; later ones arrive through the message
            // and are added to the same list.
            _dragItems = FindObjectsOfType<MainApp.Script.Drag2D.DragItem2D>().ToList();
            foreach (MainApp.Script.Drag2D.DragItem2D dragItem in _dragItems)
            {
                InitDragItem(dragItem);
            }
        }

        private void HandleOnDragItemInit(MainApp.Script.Drag2D.DragItem2D drag)
        {
            // Skips items already wired so their handlers are not subscribed twice.
            if (_dragItems.Contains(drag))
            {
                return;
            }

            InitDragItem(drag);

            _dragItems.Add(drag);
        }

        private void OnDestroy()
        {
            // Unregisters so the messenger does not keep calling a destroyed object.
            Messenger.RemoveListener<MainApp.Script.Drag2D.DragItem2D>(MessageType.DragItemInit, HandleOnDragItemInit);
        }
    }
}
