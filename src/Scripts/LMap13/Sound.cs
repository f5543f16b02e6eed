/*
 * Plays the "paint brush" sound while this object is being dragged and stops it when the drag
 * ends, tracking it by the GUID the play callback returns.
 */
using UnityEngine;
using MAINAPP;
using UnityEngine.EventSystems;

namespace MainApp
{
    public class Sound : MonoBehaviour, IBeginDragHandler, IEndDragHandler
    {
        public string currentSound;
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            Util.PlayMusic("paint brush", (ab) => {
                // The id arrives through the callback; OnEndDrag stops the sound only if it has
                // been set.
                currentSound = ab;
            }, 1f, true);
        }



        public void OnEndDrag(PointerEventData eventData)
        {
            if (!string.IsNullOrEmpty(currentSound))
            {
                AudioManager.Instance.StopMusicByGUID(currentSound);
                // Clearing it keeps a later drag end from stopping the same sound twice.
                currentSound = null;
            }
        }
    }

}
