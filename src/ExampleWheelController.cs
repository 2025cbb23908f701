/*
 * Spins a Rigidbody wheel about its local X axis while the Up or Down arrow is held, and feeds its
 * spin rate to a material property on an optional renderer.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour {

    public float acceleration;
    public Renderer motionVectorRenderer;

    private Rigidbody m_Rigidbody;

    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    void Start () {
        m_Rigidbody = GetComponent<Rigidbody>();
        // The wheel's spin is capped at 100 rad/s.
        m_Rigidbody.maxAngularVelocity = 100f;
    }
	
	void Update () {

        if (Input.GetKey(KeyCode.UpArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0, 0), ForceMode.Acceleration);
        else if (Input.GetKey(KeyCode.DownArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0, 0), ForceMode.Acceleration);

        // The X spin is negated and scaled by 1/100, then clamped to ±0.25, so the value stops
        // growing beyond 25 rad/s; for example, -10 rad/s gives 0.1.
        var localVelocity = -m_Rigidbody.angularVelocity.x / 100f;

        if (motionVectorRenderer)
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(localVelocity, -0.25f, 0.25f));

    }
}
