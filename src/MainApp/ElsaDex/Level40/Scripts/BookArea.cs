/*
 * Turns any newly added drag item that carries a Book component to 90 degrees about Z inside the
 * drag area; other items keep their rotation.
 */
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level40.Scripts
{
    public class BookArea : MonoBehaviour
    {
        [SerializeField] private DragArea2D _dragArea2D;

        private void Awake()
        {
            _dragArea2D.OnNewItemAdded += HandleOnNewItemAdded;
        }

        private void HandleOnNewItemAdded(DragItem2D obj)
        {
            if (obj.GetComponent<Book>() != null)
            {
                obj.transform.localEulerAngles = new Vector3(0, 0, 90);
            }
        }
    }
}
