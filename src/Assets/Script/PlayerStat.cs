/*
 * Empty component whose Awake does nothing when the object loads.
 */
using UnityEngine;

public class PlayerStat : MonoBehaviour
{
    private void Awake()
    {

    }
}
