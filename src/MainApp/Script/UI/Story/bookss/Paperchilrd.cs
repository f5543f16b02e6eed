/*
 * A spawned paper that shrinks to nothing over 0.3 s and destroys itself on touching a collider
 * tagged trash; on destruction it removes itself from its owner's paperList.
 */
using System.Collections.Generic;
using MainApp.Script.Drag2D;
using UnityEngine;
using DG.Tweening;

namespace MainApp
{
    public class Paperchilrd : MonoBehaviour
    {
        public ClickPaper click;
        private void Awake()
        {

        }
       private void  OnDestroy()
       {
            click.paperList.Remove(this);
       }
       private void OnTriggerEnter2D(Collider2D other)
       {
            if (other.tag=="trash")
            {
                transform.DOScale(0,0.3f).OnComplete(()=>{
                    Destroy(gameObject);
                });
            }
       }
    }
}
