/*
 * Every frame, for a kid or baby "Anim", this moves "particle_eat" to (-3,-79) and hides "body_1".
 * Any other Spine type, or no "Anim" child, is left unchanged.
 */
using UnityEngine;
using Spine;


namespace MAINAPP
{
    /// <summary>
    /// 调整protagonist的位置
    /// </summary>
    public class Baby_Level4 : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (transform.Find("Anim"))
            {
                if (transform.Find("Anim").GetComponent<KidSpine>() || (transform.Find("Anim").GetComponent<BabySpine>()))
                {
                    transform.Find("particle_eat").localPosition = new Vector3(-3, -79, 0);
                    transform.Find("body_1").gameObject.SetActive(false);
                }
            }

        }

    }
}
