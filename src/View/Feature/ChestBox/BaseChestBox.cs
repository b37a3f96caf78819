/*
 * Empty MonoBehaviour with no members of its own.
 */
using Jalsarix;
using UnityEngine;

namespace View.Feature.ChestBox
{
    public class BaseChestBox : MonoBehaviour
    {
    }
}
