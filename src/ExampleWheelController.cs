/*
 * Spins a rigidbody wheel around its local X axis while the up or down arrow key is held. It then
 * writes the spin, scaled and clamped, into a material float so a renderer can show motion.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
	public float   acceleration;
	public Renderer motionVectorRenderer;

	Rigidbody m_Rigidbody;

	static class Uniforms
	{
		internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
	}

	// Start is called before the first frame update
	void Start()
	{
		m_Rigidbody                  = GetComponent<Rigidbody>();
		m_Rigidbody.maxAngularVelocity = 100.0f;
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetKey(KeyCode.UpArrow))
		{
			m_Rigidbody.AddRelativeTorque(new Vector3(-1.0f, 0.0f, 0.0f) * acceleration, ForceMode.Acceleration);
		}
		else if (Input.GetKey(KeyCode.DownArrow))
		{
			m_Rigidbody.AddRelativeTorque(new Vector3(1.0f, 0.0f, 0.0f) * acceleration, ForceMode.Acceleration);
		}

		// Example: an angular velocity of -30 rad/s on X gives 0.3, which the clamp below limits
		// to 0.25.
		var offset = -m_Rigidbody.angularVelocity.x / 100.0f;

		if (motionVectorRenderer)
		{
			motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(offset, -0.25f, 0.25f));
		}
	}
}
