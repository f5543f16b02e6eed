using UnityEngine;

public class CheckIsStandPlayer : MonoBehaviour
{
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
       
    }

    int nowPeopleCount;

    public GameObject light;
    // Update is called once per frame
    void Update()
    {
        // Rescans only when the child count changes, so swapping one child for another at the same
        // count is missed.
        if(this.transform.childCount != nowPeopleCount)
        {
            nowPeopleCount = this.transform.childCount;

            bool b = false;
            for(int i = 0;i < nowPeopleCount; ++i)
            {
                if(this.transform.GetChild(i).GetComponent<DragToolPlayer>())
                {
                    b = true;
                }
            }
            light.gameObject.SetActive(b);
        }
        
    }
}
