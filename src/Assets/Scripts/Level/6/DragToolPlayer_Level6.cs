using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace MainApp
{
    /// <summary>
    /// Carries no behaviour; Start and Update are both empty.
    /// </summary>
    public class DragToolPlayer_Level6 :MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
