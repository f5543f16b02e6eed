/*
 * Empty marker; ScalpDetectionInstrument checks hover areas for this component.
 */
using UnityEngine;

namespace MainApp
{
    public class HeadWashTag : MonoBehaviour
    {
    }
}
