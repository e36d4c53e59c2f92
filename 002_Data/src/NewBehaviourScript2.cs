/*
 * A Unity component deriving from SIModule whose Start and Update hooks are empty.
 */
using UnityEngine;

public class NewBehaviourScript2 : SIModule
{
    void Start()
    {
    }

    void Update()
    {

    }
}
