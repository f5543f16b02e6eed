/*
 * Switches a door between two states on each button click. It plays _audioO while the closed
 * object is showing and _audioC otherwise, starts the optional interaction, then flips _close,
 * _open, the optional _closeT and _openT, and the optional collider. The sound is chosen before
 * the flip, so it reflects the state being left. Every change is a relative toggle, so paired
 * objects stay opposite only if they start opposite.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MainApp.Script.Interact;

namespace MAINAPP
{
    public class OpenDoor : MonoBehaviour
    {
        public Button btn;
        public GameObject _close;
        public GameObject _closeT;
        public GameObject _open;
        public GameObject _openT;
        public string _audioO;
        public string _audioC;
        public Collider2D _coll;
        [SerializeField] InteractBase _interact;

        /// <summary>
        /// Initializes the interaction in Awake, before Start registers the click listener, so this
        /// runs before any click can call StartInteract.
        /// </summary>
        private void Awake()
        {
            if (_interact != null)
            {
                _interact.Initialize(null);
            }
        }
        void Start()
        {
            if (btn == null)
            {
                btn = GetComponent<Button>();
            }
            btn.onClick.AddListener(OnClick);
        }

        void OnClick()
        {
            if (_close.activeSelf)
            {
                if (_audioO != "")
                {
                    Util.PlaySoundName(_audioO);
                }
            }
            else 
            {
                if (_audioC != "")
                {
                    Util.PlaySoundName(_audioC);
                }
            }
            // Started before any of the objects below are flipped.
            if (_interact != null)
            {
                _interact.StartInteract();
            }
            _close.SetActive(!_close.activeSelf);
            _open.SetActive(!_open.activeSelf);
            if (_closeT != null)
            {
                _closeT.SetActive(!_closeT.activeSelf);
            }
            if (_openT != null)
            {
                _openT.SetActive(!_openT.activeSelf);
            }
            if (_coll!=null)
            {
                _coll.enabled = !_coll.enabled;
            }
        }


        void Update()
        {
            
        }
    }
}
