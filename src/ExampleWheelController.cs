/*
 * Spins a rigidbody wheel about its local x axis from the up and down arrow keys, and each frame
 * sends its spin rate, scaled and clamped, to a material's _MotionAmount property.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer;
    private Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Unity's default cap is 7 rad/s; raising it to 100 lets the wheel reach the spin rates
        // that the motion value below is scaled against.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // ForceMode.Acceleration ignores mass, and up is checked first, so holding both keys
            // applies only this torque.
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0, 0), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0, 0), ForceMode.Acceleration);
        }

        // Dividing by 100 maps the raised cap to ±1, and the clamp saturates from 25 rad/s: an x
        // velocity of -50 gives 0.5, which is sent as 0.25.
        float spinningMagnitude = -m_Rigidbody.angularVelocity.x / 100f;
        if (motionVectorRenderer)
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(spinningMagnitude, -.25f, .25f));
    }

    static class Uniforms
    {
        /// <summary>
        /// The property id is looked up once and reused rather than hashing the name every frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
}
