/*
 * Links a UI Button's click to starting an optional InteractBase and raising OnTapEvent, and adds
 * helpers that toggle clickability and set an image's alpha. Init_Edt, run from the inspector
 * context menu, turns the button into a plain hit area and derives an item id from this object's
 * name or a child's name.
 */
using System;
using HotFix.Interact;
using UnityEngine;
using UnityEngine.UI;

namespace MainApp.Script.Interact
{
    [RequireComponent(typeof(Button), typeof(Image), typeof(InteractItemInfo))]
    public class InteractButton : MonoBehaviour
    {
        public event Action OnTapEvent;

        [SerializeField]
        private InteractBase _interact;

        /// <summary>
        /// Turns off both the target graphic's raycast and the button's interactable flag, so
        /// clicks are neither received nor handled.
        /// </summary>
        public void ToggleInteractable(bool isOn)
        {
            var t_Button = GetComponent<Button>();
            t_Button.targetGraphic.raycastTarget = isOn;
            t_Button.interactable = isOn;
        }

        public bool IsInteractable()
        {
            var t_Button = GetComponent<Button>();
            return t_Button.interactable;
        }

        protected virtual void Awake()
        {
            var t_Button = GetComponent<Button>();
            t_Button.onClick.AddListener(OnButtonClick);

            _interact?.Initialize(null);
        }

        /// <summary>
        /// The interaction starts before listeners hear the tap; a tap during a running interaction
        /// still raises the event, but StartInteract ignores it.
        /// </summary>
        protected virtual void OnButtonClick()
        {
            _interact?.StartInteract();
            OnTapEvent?.Invoke();
        }

        /// <summary>
        /// Color is a struct, so it is copied, edited and assigned back.
        /// </summary>
        public void SetAlpha(Image image, float alpha)
        {
            var t_Color = image.color;
            t_Color.a = alpha;
            image.color = t_Color;
        }

        [ContextMenu("Init")]
        private void Init_Edt()
        {
            var t_Image = GetComponent<Image>();
            // Without a sprite, the image is made fully transparent, but cullTransparentMesh is
            // turned off so it still renders and can receive raycasts.
            if (t_Image.sprite == null)
            {
                GetComponent<CanvasRenderer>().cullTransparentMesh = false;
                SetAlpha(t_Image, 0);
            }
            t_Image.raycastTarget = true;
            var t_Button = GetComponent<Button>();
            t_Button.transition = Selectable.Transition.None;

            var t_ItemId = GetComponent<InteractItemInfo>();
            string t_Name = name;
            // The part before the first underscore is parsed as the id, so "12_door" gives 12; a
            // non-numeric prefix leaves ItemId unchanged.
            if (t_Name.Contains("_"))
            {
                t_Name = t_Name.Split('_')[0];
                try
                {
                    var id = Convert.ToInt32(t_Name);
                    t_ItemId.ItemId = id;
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // The whole name is parsed first; if that fails, the children are scanned in order
                // and the first one whose name yields a number sets the id.
                try
                {
                    var id = Convert.ToInt32(t_Name);
                    t_ItemId.ItemId = id;
                }
                catch (Exception)
                {
                    for (int i = 0; i < transform.childCount; i++)
                    {
                        t_Name = transform.GetChild(i).gameObject.name;
                        // If a child's name has an underscore, only its prefix is tried, and a
                        // non-numeric prefix skips to the next child without trying the whole
                        // name.
                        if (t_Name.Contains("_"))
                        {
                            t_Name = t_Name.Split('_')[0];
                            try
                            {
                                var id = Convert.ToInt32(t_Name);
                                t_ItemId.ItemId = id;
                                break;
                            }
                            catch (Exception)
                            {
                                continue;
                            }
                        }
                        try
                        {
                            var id = Convert.ToInt32(t_Name);
                            t_ItemId.ItemId = id;
                            break;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }
    }
}
