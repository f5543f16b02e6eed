/*
 * Each click toggles the secondary background music between newBgm and nowBgm. It also starts or
 * stops the looping note animation on one or two instances of _prefab, created in Awake under
 * _target and optionally _target2.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MainApp
{
    public class PlayBGM : MonoBehaviour
    {
        public Button btn;
        public string nowBgm;
        public string newBgm;
        public bool isplay;
        private string getName;
        private MusicEffectAnimation _animation;
        private MusicEffectAnimation _animation2;
        public GameObject _prefab;
        public Transform _target;
        public Transform _target2;
        private void Awake()
        {
            btn.onClick.AddListener(OnClick);
            // Instantiated at the target's world position, then reparented and reset to zero local
            // position and unit scale so it sits at the target's origin whatever the parent's
            // scale.
            _animation = Instantiate(_prefab, _target.position, Quaternion.identity).GetComponent<MusicEffectAnimation>();
            _animation.transform.SetParent(_target);
            _animation.transform.localPosition = Vector3.zero;
            _animation.transform.localScale = Vector3.one;
            if(_target2!=null)
            {
                _animation2 = Instantiate(_prefab, _target2.position, Quaternion.identity).GetComponent<MusicEffectAnimation>();
            _animation2.transform.SetParent(_target2);
            _animation2.transform.localPosition = Vector3.zero;
            _animation2.transform.localScale = Vector3.one;
            }
            
        }

        void OnClick()
        { 
            // isplay holds the current state; being public, it can be preset in the Inspector to
            // choose which track the first click plays.
            if (!isplay)
            {
            Util.PlaySubBGM(25,newBgm);
            isplay = true;
            _animation.LoopPlay();
            if(_animation2!=null)
            {
                _animation2.LoopPlay();
            }
            }
            else
            {
            Util.PlaySubBGM(25,nowBgm);
            isplay = false;
            _animation.StopLoop();
            if(_animation2!=null)
            {
                _animation2.StopLoop();
            }
            }
        }

        void OnDisable()
        {
            if (getName != null)
            {
                AudioManager.Instance.StopMusicByGUID(getName);
                getName = null;
            }
        }
    }
}
