/*
 * Each click spawns a Paperchilrd from _prefab under this object until MaxNumber copies exist;
 * after that, a click destroys this object if isDestroy is set. Spawned children link back here
 * and remove themselves from paperList when destroyed, which frees a slot.
 */
using System.Collections.Generic;
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.UI;

namespace MainApp
{
    public class ClickPaper : MonoBehaviour
    {
        public Button paper;
        public GameObject _prefab;
        public List<Paperchilrd> paperList = new List<Paperchilrd>();
        public int MaxNumber;
        public string _audioName;
        public bool isDestroy;
        void Awake()
       {
            if (paper != null)
            {
                paper.onClick.AddListener(OnClick);
            }

       }

       
       private void OnClick()
       {
            if (paperList.Count < MaxNumber)
            {
                if (_audioName!="")
                {
                    Util.PlaySoundName(_audioName);
                }
                // The new child is given its fall effect and moved last among its siblings, so it
                // draws above the earlier ones.
                var child = Instantiate(_prefab).GetComponent<Paperchilrd>();
                paperList.Add(child);
                child.click = this;
                child.transform.SetParent(transform);
                child.transform.localPosition = Vector3.zero;
                child.transform.localScale = Vector3.one;
                child.GetComponent<DragItem2D>().TriggerFallDownEffect();
                child.transform.SetAsLastSibling();

            }
            else
            {
                if(isDestroy)
                {
                    Destroy(gameObject);
                }
            }
        }
       
    }
}
