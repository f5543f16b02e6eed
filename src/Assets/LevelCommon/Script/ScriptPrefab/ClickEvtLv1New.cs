/*
 * Handles a click by finding the States transform that belongs to the clicked object and advancing
 * it through HKTools.DoNextChild.
 */
using UnityEngine;


public class ClickEvtLv1New : ClickEvent
{

    public override void OnCSCall(string num, GameObject obj)
    {
        Transform TrStates = null;
        // Names with an underscore own States as a direct child; otherwise parents are walked
        // upward until one has a States child or is itself named States.
        if (obj.name.IndexOf("_") >= 0)
        {
            TrStates = obj.transform.Find("States");
        }
        else
        {
            Transform TrParent = obj.transform.parent;
            TrStates = TrParent.Find("States");
            while (TrStates == null)
            {
                if (TrParent.name == "States")
                {
                    TrStates = TrParent;
                    
                    break;
                }
                TrParent = TrParent.parent;
                TrStates = TrParent.Find("States");
            }

        }


        HKTools.DoNextChild(TrStates);


    }



}
