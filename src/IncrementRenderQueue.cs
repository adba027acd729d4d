/*
 * Declares a component with empty Start and Update hooks.
 */
using UnityEngine;

public class IncrementRenderQueue : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}
}
