/*
 * On each button tap, waits for rendering to finish, plays a sound and copies a screen region into
 * a new texture. It shows that texture on a fresh prefab instance. If the instance is draggable,
 * it moves under the input manager's release node when one exists and is dropped.
 */
using System.Collections;
using UnityEngine;
using MainApp.Script.Interact;
using UnityEngine.UI;
using MainApp.Script.Drag2D;
using HotFix.Common;

namespace MainApp
{
    public class ScreenCaptureTool : MonoBehaviour
    {
        [SerializeField] private GameObject _texturePrefab;
        [SerializeField] private Vector2 _widthHeightRatio;
        [SerializeField] private RectTransform _textureParent;
        [SerializeField] private InteractButton _interactButton;
        [SerializeField] private string _soundName;

        private void Awake()
        {
            _interactButton.OnTapEvent += CaptureScreen;
        }

        private void CaptureScreen()
        {
            StartCoroutine(CaptureScreenCoroutine());
        }

        private IEnumerator CaptureScreenCoroutine()
        {
            // ReadPixels needs the finished frame, so the copy waits until end of frame.
            yield return new WaitForEndOfFrame();

            Util.PlaySoundName(_soundName);

            // The width is the ratio times the screen height. For example, a 3:4 ratio on a
            // 1080-pixel-high screen gives an 810 x 1080 texture, read from the screen origin.
            Texture2D texture = new Texture2D((int)(_widthHeightRatio.x / _widthHeightRatio.y * Screen.height), Screen.height, TextureFormat.RGB24, false);
            texture.ReadPixels(new Rect(0, 0, (int)(_widthHeightRatio.x / _widthHeightRatio.y * Screen.height), Screen.height), 0, 0);

            texture.Apply();

            GameObject screenObj = Instantiate(_texturePrefab, _textureParent);
            screenObj.transform.localPosition = Vector3.zero;
            screenObj.GetComponentInChildren<RawImage>().texture = texture;

            DragItem2D dragItem2D = screenObj.GetComponent<DragItem2D>();
            if(dragItem2D != null)
            {
                var inputManager = InputManager.Instance;
                if(inputManager != null)
                {
                    screenObj.transform.SetParent(inputManager.ReleaseParentNode);
                }

                dragItem2D.TriggerFallDownEffect(false);
            }
        }
    }
}
