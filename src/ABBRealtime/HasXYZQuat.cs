/*
 * Contract for objects exposing a settable XYZ position as doubles and a Rhino Quaternion
 * orientation.
 */
using Rhino.Geometry;

namespace ABBRealtime
{
    public interface HasXYZQuat
    {
        double PosX { get; set; }
        double PosY { get; set; }
        double PosZ { get; set; }
        Quaternion Quat { get; set; }
    }
}
