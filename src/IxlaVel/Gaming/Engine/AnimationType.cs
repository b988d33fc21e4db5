/*
 * Two animation types, Smooth and Step, in this engine namespace.
 */
namespace IxlaVel.Gaming.Engine
{
    public enum AnimationType
    {
        Smooth,
        Step
    }
}
