/*
 * Empty marker: `Pos` identifies an inserted credit card by looking for this component.
 */
using UnityEngine;

namespace MainApp
{
    public class CreditCard : MonoBehaviour
    {
    }
}
