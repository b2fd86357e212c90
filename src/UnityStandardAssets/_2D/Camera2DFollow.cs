/*
 * Smoothly follows the object tagged Player, 8 units above it. The camera leads a few units in the
 * direction of horizontal movement and eases back to centre when the player stops. Every frame it
 * recomputes the target, updates the look-ahead from the x change since the last frame, and
 * SmoothDamps toward the result.
 */
using UnityEngine;
namespace UnityStandardAssets._2D
{
    public class Camera2DFollow : MonoBehaviour
    {
        public float damping = 1;
        public float lookAheadFactor = 3;
        public float lookAheadReturnSpeed = 0.5f;
        public float lookAheadMoveThreshold = 0.1f;

        private Vector3 target; 
        private float m_OffsetZ;
        private Vector3 m_LastTargetPosition;
        private Vector3 m_CurrentVelocity;
        private Vector3 m_LookAheadPos;

        private void Start()
        {


        }

        private void Update()
        {
            target = new Vector3(GameObject.FindGameObjectWithTag("Player").transform.position.x, 
                GameObject.FindGameObjectWithTag("Player").transform.position.y+8, 
                GameObject.FindGameObjectWithTag("Player").transform.position.z);
            // only update lookahead pos if accelerating or changed direction
            // The Z offset is measured each frame, so the camera keeps whatever depth it already
            // has.
            m_OffsetZ = (transform.position - target).z;
            // Detaching from any parent each frame keeps the camera's movement in world space.
            transform.parent = null;

            var xMoveDelta = (target - m_LastTargetPosition).x;

            // With a threshold of 0.1, a move of more than 0.1 units in x within one frame counts
            // as a move.
            var updateLookAheadTarget = Mathf.Abs(xMoveDelta) > lookAheadMoveThreshold;

            if (updateLookAheadTarget)
            {
                // With factor 3, moving right puts the look-ahead 3 units right, and moving left
                // puts it 3 units left.
                m_LookAheadPos = lookAheadFactor*Vector3.right*Mathf.Sign(xMoveDelta);
            }
            else
            {
                // At 0.5 units per second, a full 3-unit lead takes 6 seconds to return to zero.
                m_LookAheadPos = Vector3.MoveTowards(m_LookAheadPos, Vector3.zero, Time.deltaTime*lookAheadReturnSpeed);
            }

            // Adding the offset along forward gives target.z plus camera z minus target z, which
            // is the camera's current z.
            Vector3 aheadTargetPos = target + m_LookAheadPos + Vector3.forward*m_OffsetZ;
            // damping is roughly the time in seconds to close the gap. m_CurrentVelocity carries
            // over between frames to keep the motion continuous.
            Vector3 newPos = Vector3.SmoothDamp(transform.position, aheadTargetPos, ref m_CurrentVelocity, damping);

            transform.position = newPos;

            // Stored for the next frame's delta. It starts at zero, so the first frame usually
            // registers as a move.
            m_LastTargetPosition = target;
        }
    }
}
