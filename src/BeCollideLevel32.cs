/*
 * Fills a cup with water once: the cup's water image fades in from transparent over one second
 * while a pouring Water object two levels up is shown, and that pouring object is hidden when the
 * fade ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using DG.Tweening;

//////////////////// 关卡32开始  ↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓
public class BeCollideLevel32 : BeCollideBase32
{
    public void WaterMachineAddWaterToCup()
    {
        Image water2 = transform.Find("Pos").GetChild(0).Find("Water/1").GetComponent<Image>();
        // An already visible cup water image means the cup is full.
        if(water2.gameObject.activeSelf == true)
        {
            return;
        }

        Transform water = transform.parent.parent.Find("Water");
        water.gameObject.SetActive(true);
        water2.gameObject.SetActive(true);
        Color c = water2.color;
        c.a = 0;
        water2.color = c;
        water2.DOFade(1, 1).OnComplete(() => {
            water.gameObject.SetActive(false);

        });
    }
}
