/*
 * Declares a component with empty Start and Update hooks.
 */
using UnityEngine;

public class TrackMouseMovement : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
