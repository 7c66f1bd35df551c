using MyMath;
using Rhino.Geometry;

namespace EltaFen
{
    /// <summary>
    /// A pose for Step: the translation as given (already mm) and XYZ Euler angles.
    /// </summary>
    public class Pos_XYZ_Euler_XYZ_Step
    {
        public Pos_XYZ_Euler_XYZ_Step(Transform t)
        {
            X_mm = t.M03;
            Y_mm = t.M13;
            Z_mm = t.M23;
            E_XYZ = new Euler_XYZ_deg(t);
        }

        public double X_mm { get; }
        public double Y_mm { get; }
        public double Z_mm { get; }
        public Euler_XYZ_deg E_XYZ { get; }
    }

    /// <summary>
    /// A pose for KUKA from a transform in metres: X, Y, Z in mm and ZYX Euler angles A, B, C.
    /// </summary>
    public class Pose_KUKA
    {
        public Pose_KUKA(Transform t)
        {
            X_mm = t.M03 * 1000;
            Y_mm = t.M13 * 1000;
            Z_mm = t.M23 * 1000;
            Euler_ZYX_deg angles = new Euler_ZYX_deg(t);
            A_deg = angles.A_deg;
            B_deg = angles.B_deg;
            C_deg = angles.C_deg;
        }

        public double X_mm { get; }
        public double Y_mm { get; }
        public double Z_mm { get; }
        public double A_deg { get; }
        public double B_deg { get; }
        public double C_deg { get; }
    }
}
