/*
 * Spins a rigidbody about its local X axis while the up or down arrow is held, and each frame
 * writes its X angular velocity, scaled and clamped, to a shader float on an optional renderer.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{

    // PRIVATE VARIABLES
    private Rigidbody m_Rigidbody;

    // PUBLIC VARIABLES
    public float acceleration = 0f;
	public Renderer motionVectorRenderer;


	void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raised above Unity's default cap so held torque can keep building spin.
        m_Rigidbody.maxAngularVelocity = 100;
    }


     void Update()
    {

		
		if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1 * acceleration, 0, 0), ForceMode.Acceleration);
        }else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1 * acceleration, 0, 0), ForceMode.Acceleration);
        }
		
		// Example: an X angular velocity of -40 gives 0.4, which the clamp below cuts to 0.25.
		float motionAmount = -m_Rigidbody.angularVelocity.x / 100f;
		
		

		if (motionVectorRenderer)
			motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -0.25f, 0.25f));
	}


	static class Uniforms
	{
		internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
	}
}
