/*
 * Drives a staged flower display: a numeric state selects which single child of the "baseImg"
 * object is shown, and the UGUIDrag component on this object is turned off at state 0 and on at
 * state 4 or above. Start must run with type 2 so that the flower reference is set before
 * Refreshstate is reached. Callers change the state through SetFlowerState, which stores the value
 * and redraws at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Room7Tool : MonoBehaviour
{
    public int type;
    public int flowerState;
    public GameObject targetFlower; // 拖进来  花朵
    /// <summary>
    /// Assigned in Start, and only when type is 2.
    /// </summary>
    GameObject flower;
    public Sprite[] sprites = new Sprite[4];
    private void Start()
    {
        if (type == 2)
        {
            // Transform.Find with a plain name looks only among direct children of this object.
            flower = transform.Find("baseImg").gameObject; //子对象
        }
    }

    void pricessworld()
    {
        int num = 111;
        switch (num)
        {
            case 1:
            case 2:
                return;
        }
    }
    //关联执行 设置状态 方法的调用方 
    public void SetFlowerState(int AddStateNum)
    {
        //状态切换到  AddStateNum
        flowerState = AddStateNum;

        // Redraw immediately, so the visible child matches the new state without a separate
        // Refreshstate call.
        Refreshstate();
    }
    //判断当前状态 ，刷新显示
    public void Refreshstate()
    {
        // State 0 hides every child, so no stage of the flower is visible.
        if (flowerState == 0) 
        {
            for (int i = 0; i < flower.transform.childCount; i++)
            {
                flower.transform.GetChild(i).gameObject.SetActive(false) ;
            }
            print("当前状态为0");
            // Dragging is switched back on only in the branch for state 4 or higher; states 1 to 3
            // leave it as it was.
            transform.GetComponent<UGUIDrag>().enabled = false;

        }
        else if (flowerState == 1)
        {
            // For states 1 to 3, state n shows child n-1 and hides the rest; for example, state 2
            // shows child 1.
            for (int i = 0; i < flower.transform.childCount; i++)
            {
                if (i == 0)
                {
                    flower.transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    flower.transform.GetChild(i).gameObject.SetActive(false) ;

                }
            }
            print("当前状态为1");
        }
        else if (flowerState == 2)
        {
            for (int i = 0; i < flower.transform.childCount; i++)
            {
                if (i == 1)
                {
                    flower.transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    flower.transform.GetChild(i).gameObject.SetActive(false) ;

                }
            }
            print("当前状态为2");
        }
        else if (flowerState == 3)
        {
            for (int i = 0; i < flower.transform.childCount; i++)
            {
                if (i == 2)
                {
                    flower.transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    flower.transform.GetChild(i).gameObject.SetActive(false);

                }
            }
            print("当前状态为3");
        }
        else if (flowerState>=4)
        {
            // Any state of 4 or above shows child 3. Negative states match no branch, so the
            // display stays unchanged.
            for (int i = 0; i < flower.transform.childCount; i++)
            {
                if (i == 3)
                {
                    flower.transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    flower.transform.GetChild(i).gameObject.SetActive(false) ;

                }
            }
            transform.GetComponent<UGUIDrag>().enabled = true;
            print("当前状态为4");

        }
    }
}
