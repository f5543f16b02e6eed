using DG.Tweening;
using MainApp;
using UnityEngine;
using UnityEngine.Playables;
using MainApp.Script.Grid;
using MainApp.Script.UI;
using Main.GridEditor;
using UGUIDragAndDrop;
using MainApp.Script.Platform8;
using MainApp.Script.GridEditor;

namespace MainApp
{
    public class Moving : MonoBehaviour
    {
        void Start()
        {
        }
        void Update()
        {
            if (this.transform.childCount!=1)
            {
                for (int i=1;i<this.transform.childCount;i++)
                {
                    this.transform.GetChild(i).localPosition = new Vector3(-513f,70f,0f);
                }
            }
        }
    }
}
