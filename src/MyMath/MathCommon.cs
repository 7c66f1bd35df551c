using System;
using Rhino.Geometry;

namespace MyMath
{
    public static class MathCommon
    {
        public static double Rad2Deg(double rad)
        {
            return rad * 180.0 / Math.PI;
        }

        /// <summary>
        /// True when a and b differ by less than tol.
        /// </summary>
        public static bool IsAlmostEqualTo(this double a, double b, double tol)
        {
            return Math.Abs(a - b) < tol;
        }

        /// <summary>
        /// The transform that places reference onto target, i.e. target expressed relative to
        /// reference.
        /// </summary>
        public static Transform TransformsOfPlane(ref Plane target, ref Plane reference)
        {
            return Transform.PlaneToPlane(reference, target);
        }

        /// <summary>
        /// The rotation part of t as a rotation vector: the unit axis times the angle in radians.
        /// </summary>
        public static RotVector_rad GetRotVec(Transform t)
        {
            Quaternion q;
            RotationPart(t).GetQuaternion(out q);
            double angle;
            Vector3d axis;
            q.GetRotation(out angle, out axis);
            return new RotVector_rad { Rx = axis.X * angle, Ry = axis.Y * angle, Rz = axis.Z * angle };
        }

        /// <summary>
        /// t without its translation: Rhino reads rotations only from such a transform.
        /// </summary>
        internal static Transform RotationPart(Transform t)
        {
            t.M03 = 0;
            t.M13 = 0;
            t.M23 = 0;
            return t;
        }
    }
}
