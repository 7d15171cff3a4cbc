using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    Rigidbody m_Rigidbody;

    public float acceleration;

    // Optional renderer that will be affected by the motion vector velocity.
    public Renderer motionVectorRenderer;

    static class Uniforms
    {
        /// <summary>
        /// The property ID is cached once, so no string lookup happens each frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();

        // In real life cars are limited to about 250 km/h (155 mph) for
        // "safety reasons", here we just set it to a fairly high number to look
        // fast
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // ForceMode.Acceleration ignores mass; Up gives negative x torque and Down positive.
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }

        // An angular velocity of -25 rad/s gives 0.25, the clamp limit, so the visual saturates
        // beyond 25 of the allowed 100 rad/s.
        float remapW = -m_Rigidbody.angularVelocity.x / 100f;

        // Affect the visuals
        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(remapW, -0.25f, 0.25f));
        }
    }
}
