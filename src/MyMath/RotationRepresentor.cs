using Rhino.Geometry;

namespace MyMath
{
    /// <summary>
    /// The orientation of a plane, as the rotation of the transform from WorldXY onto it.
    /// </summary>
    public static class RotationRepresentor
    {
        public static RotVector_rad GetRotVector(Plane plane)
        {
            return MathCommon.GetRotVec(Transform.PlaneToPlane(Plane.WorldXY, plane));
        }

        public static Euler_ZYX_deg GetEuler_ZYX(Plane plane)
        {
            return new Euler_ZYX_deg(Transform.PlaneToPlane(Plane.WorldXY, plane));
        }
    }

    /// <summary>
    /// A rotation vector: axis times angle, in radians.
    /// </summary>
    public class RotVector_rad
    {
        public double Rx { get; set; }
        public double Ry { get; set; }
        public double Rz { get; set; }
    }

    /// <summary>
    /// Euler angles in degrees with R = Rz(A) Ry(B) Rx(C).
    /// </summary>
    public class Euler_ZYX_deg
    {
        public Euler_ZYX_deg(Transform t)
        {
            double yaw, pitch, roll;
            MathCommon.RotationPart(t).GetYawPitchRoll(out yaw, out pitch, out roll);
            A_deg = MathCommon.Rad2Deg(yaw);
            B_deg = MathCommon.Rad2Deg(pitch);
            C_deg = MathCommon.Rad2Deg(roll);
        }

        public double A_deg { get; }
        public double B_deg { get; }
        public double C_deg { get; }
    }

    /// <summary>
    /// Euler angles in degrees with R = Rx(A) Ry(B) Rz(C).
    /// </summary>
    public class Euler_XYZ_deg
    {
        /// <summary>
        /// The transpose is Rz(-C) Ry(-B) Rx(-A), whose ZYX angles give these.
        /// </summary>
        public Euler_XYZ_deg(Transform t)
        {
            Euler_ZYX_deg transposed = new Euler_ZYX_deg(MathCommon.RotationPart(t).Transpose());
            A_deg = -transposed.C_deg;
            B_deg = -transposed.B_deg;
            C_deg = -transposed.A_deg;
        }

        public double A_deg { get; }
        public double B_deg { get; }
        public double C_deg { get; }
    }

    /// <summary>
    /// A coordinate frame (ICMDFillState's frames).
    /// </summary>
    public class Frame
    {
    }
}
