/*
 * Checks this object's child count every frame and switches a water floor with looping pouring
 * audio. More than one child shows the floor, starts the sound if none is playing and fades in
 * each extra child's water image. One or zero children stops the sound and hides the floor.
 */
using UnityEngine;
using DG.Tweening;

public class CheckWaterFloor : MonoBehaviour
{

    public GameObject waterFloor;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
       
    }

    /// <summary>
    /// Starting at 1 means a lone initial child causes no change until the count differs.
    /// </summary>
    int nowPeopleCount = 1;
    string currentSound;

    // Update is called once per frame
    void Update()
    {
        if(this.transform.childCount != nowPeopleCount)
        {
            nowPeopleCount = this.transform.childCount;
            if(nowPeopleCount > 1)
            {
                waterFloor.SetActive(true);
                if (string.IsNullOrEmpty(currentSound))
                {
                    Util.PlayMusic("Pouring juice", (str) =>
                    {
                        // The stored id lets StopMusicByGUID end this sound later.
                        currentSound = str;
                    }, 1f, true);
                }
                // Index 0 is skipped, so only later children get their water faded in.
                for(int i = 1; i < this.transform.childCount; ++i)
                {
                    if(this.transform.GetChild(i).Find("water").
                       GetComponent<UnityEngine.UI.Image>().color.a < 1)
                    {
                        this.transform.GetChild(i).Find("water").
                        GetComponent<UnityEngine.UI.Image>().DOFade(1, 1f);
                    }
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }

                waterFloor.SetActive(false);
            }
        }
        
    }
}
