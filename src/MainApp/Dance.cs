/*
 * Each frame, hides the show and music objects once DanceRoom has no children, and starts or stops
 * a looping track as the Music object turns on or off. The Sound flag lets the track start only
 * once per activation. currentSound holds the id that PlayMusic reports, which is used to stop the
 * track.
 */
using UnityEngine;

namespace MainApp
{
    public class Dance : MonoBehaviour
    {
        private bool Sound;
        private string currentSound;
        
        void Start()
        {

        }

        void Update()
        {
            if (transform.Find("DanceRoom").childCount == 0)
            {
                transform.Find("Show").gameObject.SetActive(false);
                transform.Find("Show").GetChild(0).gameObject.SetActive(false);
                transform.Find("Show").GetChild(1).gameObject.SetActive(false);
                transform.Find("Show").GetChild(2).gameObject.SetActive(false);
                transform.Find("Music").gameObject.SetActive(false);
            }
            if (transform.Find("Music").gameObject.activeSelf && !Sound)
            {
                Sound = true;
                Util.PlayMusic("Ready For Dance", str => { currentSound = str; }, 1, true);
            }
            else if (!transform.Find("Music").gameObject.activeSelf && Sound)
            {
                Sound = false;
                // If no id has been reported yet, nothing is stopped, but Sound is still reset.
                if (!string.IsNullOrEmpty(currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }
            }
        }
    }
}
