/*
 * Both Unity callbacks are empty, so the component adds no behaviour.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour
{
    //---------------------
    void Start()
    {
        
    }

    //---------------------
    void Update()
    {
        
    }
}
