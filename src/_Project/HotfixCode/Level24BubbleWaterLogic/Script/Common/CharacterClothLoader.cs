/*
 * Loads a folded and an unfolded cloth texture from streaming assets and shows one of them on the
 * RawImage, sizing the RectTransform to match. LoadCloth runs a coroutine that requests both
 * textures one after the other and then invokes its callback. Setting CurrentClothType swaps the
 * displayed texture. With _loadOnAwake the textures load in Awake and the stored type is shown
 * when they are done. Otherwise the image stays transparent until a load and a toggle show it.
 * Textures made here are destroyed on reload and in OnDestroy.
 */
using System;
using System.Collections;
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace MainApp.Script.Common
{
    [RequireComponent(typeof(RawImage))]
    [RequireComponent(typeof(DragItem2D))]
    public class CharacterClothLoader : MonoBehaviour
    {
        public enum ClothType : int
        {
            Folded = 0,
            Unfolded = 1
        }

        private const string _clothFoldedPrefix = "folded";
        private const string _clothUnfoldedPrefix = "suspended";

        [SerializeField]
        private string _foldedClothPath;
        [SerializeField]
        private string _unfoldedClothPath;
        [SerializeField]
        private string _bodyClothPath;
        [SerializeField]
        private bool _loadOnAwake;

        [SerializeField]
        private ClothType _currentClothType;

        /// <summary>
        /// Toggles only when the value changes. If the wanted texture is not loaded, the image
        /// keeps its current texture. A later load does not refresh it unless its callback calls
        /// ToggleCloth, as the one in Awake does.
        /// </summary>
        public ClothType CurrentClothType
        {
            get { return _currentClothType; }
            set
            {
                if (_currentClothType != value)
                {
                    _currentClothType = value;

                    ToggleCloth(_currentClothType);
                }
            }
        }

        private Texture _foldedClothTexture;
        private Texture _unfoldedClothTexture;

        private RectTransform _rectTransform;
        private BoxCollider2D _boxCollider2D;
        private RawImage _clothImage;
        private DragItem2D _dragItem;

        /// <summary>
        /// Only stores the paths. The textures change on the next LoadCloth call, not here.
        /// </summary>
        public void ResetClothPath(string foldedClothPath, string unfoldedClothPath, string bodyClothPath)
        {
            _foldedClothPath = foldedClothPath;
            _unfoldedClothPath = unfoldedClothPath;
            _bodyClothPath = bodyClothPath;
        }

        private void Awake()
        {
            _dragItem = GetComponent<DragItem2D>();
            _clothImage = GetComponent<RawImage>();
            _rectTransform = GetComponent<RectTransform>();
            _boxCollider2D = GetComponent<BoxCollider2D>();

            if (_loadOnAwake)
            {
                LoadCloth(() => { ToggleCloth(_currentClothType); });
            }
            else
            {
                // The transparent colour hides the image until ToggleCloth sets it to white.
                _clothImage.color = Color.clear;
            }

            _dragItem.OnBeginDragEvent += HandleOnBeginDrag;
            _dragItem.OnAttachFinishedEvent += HandleOnAttachFinish;
        }

        private void HandleOnAttachFinish(int layer, DragItem2D arg2, AttachArea2D attachArea2D)
        {
        }

        private void HandleOnBeginDrag(DragItem2D item)
        {
        }

        /// <summary>
        /// Textures built from a download are not freed with the component, so both are destroyed
        /// here.
        /// </summary>
        private void OnDestroy()
        {
            if (_foldedClothTexture != null)
            {
                Destroy(_foldedClothTexture);
            }

            if (_unfoldedClothTexture != null)
            {
                Destroy(_unfoldedClothTexture);
            }
        }

        IEnumerator LoadClothCoroutine(Action callback)
        {
            // Spaces become plus signs before the path is appended to streamingAssetPath. For
            // example, "a b.png" becomes "a+b.png". The fields themselves are overwritten.
            _foldedClothPath = _foldedClothPath.Replace(" ", "+");
            _unfoldedClothPath = _unfoldedClothPath.Replace(" ", "+");

            // Textures from an earlier load are destroyed before the new requests, so each reload
            // frees the previous pair.
            if (_foldedClothTexture != null)
            {
                Destroy(_foldedClothTexture);
            }

            if (_unfoldedClothTexture != null)
            {
                Destroy(_unfoldedClothTexture);
            }

            string totalPath = ResManager.streamingAssetPath + _foldedClothPath;
            UnityWebRequest foldedClothRequest = UnityWebRequestTexture.GetTexture(totalPath);
            yield return foldedClothRequest.SendWebRequest();
            // A failed request is only logged. The second request and the callback still run, so
            // the callback fires even when one or both loads fail.
            if (foldedClothRequest.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError("load folded cloth error " + foldedClothRequest.error + " | path " + totalPath);
            }
            else
            {
                _foldedClothTexture = DownloadHandlerTexture.GetContent(foldedClothRequest);
            }

            totalPath = ResManager.streamingAssetPath + _unfoldedClothPath;
            UnityWebRequest unfoldedClothRequest = UnityWebRequestTexture.GetTexture(totalPath);
            yield return unfoldedClothRequest.SendWebRequest();
            if (unfoldedClothRequest.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError("load suspended cloth error " + unfoldedClothRequest.error + " | path " + totalPath);
            }
            else
            {
                _unfoldedClothTexture = DownloadHandlerTexture.GetContent(unfoldedClothRequest);
            }

            callback?.Invoke();
        }

        public void LoadCloth(Action callback)
        {
            StartCoroutine(LoadClothCoroutine(callback));
        }

        /// <summary>
        /// A type whose texture is missing changes nothing, leaving the colour and texture as they
        /// were.
        /// </summary>
        private void ToggleCloth(ClothType clothType)
        {
            if (clothType == ClothType.Folded && _foldedClothTexture != null)
            {
                _clothImage.color = Color.white;
                _clothImage.texture = _foldedClothTexture;
            }
            else if (clothType == ClothType.Unfolded && _unfoldedClothTexture != null)
            {
                _clothImage.color = Color.white;
                _clothImage.texture = _unfoldedClothTexture;
            }

            // The size follows the texture's pixel size. For example, a 256x128 texture gives
            // sizeDelta (256, 128). With no texture yet, the size stays as it is.
            if (_clothImage.texture != null)
            {
                _rectTransform.sizeDelta = new Vector2(_clothImage.texture.width, _clothImage.texture.height);
            }
        }
    }
}
