/*
 * Pushes a rigidbody enemy toward movementTarget with physics forces each physics step, adds a
 * side-to-side weave, and turns the body toward its smoothed heading. It does nothing while the
 * rigidbody is kinematic.
 */
using UnityEngine;


public class EnemyMoveMotor : MovementMotor
{
    public float zigZagness = 3; 
    public float zigZagSpeed = 2.5f;  
    public float oriantationMultiplier = 2.5f;
    public float backtrackIntensity = 0.5f;
    Vector3 smoothedDirection = Vector3.zero;


    void FixedUpdate()
    {
        if (GetComponent<Rigidbody>().isKinematic)
        {
            return;
        }

        Vector3 targetDir = movementTarget - transform.position;
        // PingPong over 0..2 minus 1 sweeps from -1 to 1 and back, so the sideways push swings
        // between -zigZagness and +zigZagness along the right axis.
        Vector3 zigZag = transform.right * (Mathf.PingPong(Time.time * zigZagSpeed, 2) - 1) * zigZagness; 
        targetDir.Normalize();
        smoothedDirection = Vector3.Slerp(smoothedDirection, targetDir, Time.deltaTime * 3f);
        float oriantationMultiplier2 = 1f;
        var targetVel = (smoothedDirection * speed) + zigZag - GetComponent<Rigidbody>().velocity;
        // A dot above 0.8 means the target is within about 37 degrees of facing. Otherwise the
        // force is reversed and scaled by backtrackIntensity, and turning speeds up by
        // oriantationMultiplier.
        if (Vector3.Dot(targetDir, transform.forward) > 0.8f)
        {
            this.GetComponent<Rigidbody>().AddForce(targetVel);

        }
       
        else
        {
            this.GetComponent<Rigidbody>().AddForce(-targetVel*(backtrackIntensity));
            oriantationMultiplier2 = oriantationMultiplier; 
        }
        var angularVel = smoothedDirection;
        if (angularVel == Vector3.zero)
        {
            this.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

        }
        else
        {
            var angle = AngleAroundAxis(transform.forward, angularVel, Vector3.up);
            this.GetComponent<Rigidbody>().angularVelocity = Vector3.up * angle * 0.2f * oriantationMultiplier2;
        }
    }


    /// <summary>
    /// Flattens both directions onto the plane normal to axis, then signs the unsigned angle by the
    /// side their cross product points to.
    /// </summary>
    static float AngleAroundAxis(Vector3 dirA, Vector3 dirB, Vector3 axis)
    {
        dirA -= Vector3.Project(dirA, axis);
        dirB -= Vector3.Project(dirB, axis);

        float angle = Vector3.Angle(dirA, dirB);
        return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
    }




}
