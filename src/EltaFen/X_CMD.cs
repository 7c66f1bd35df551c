/*
 * User commands in millimetres and degrees, with one subclass per kind: joint values, a point
 * target, a line target with its speed, raw controller text, and a wait.
 */
using System.Collections.Generic;
using Rhino.Geometry;

namespace EltaFen
{
    /// <summary>
    /// A command as the user gives it, in millimetres and degrees.
    /// </summary>
    public class X_CMD
    {
    }

    public class X_CMD_Joint : X_CMD
    {
        /// <summary>
        /// Scene lists E1 in mm, then E2, then A1 to A6 in degrees.
        /// </summary>
        public List<double> RawJointValue_mm_deg { get; set; } = new List<double>();
    }

    public class X_CMD_PTJoint : X_CMD
    {
        public Plane RealTarget_mm;
    }

    public class X_CMD_LINE : X_CMD
    {
        public Plane Space_Target_mm;

        public double Line_Space_Vel_mm_s { get; set; }
    }

    public class X_CMD_CustomText : X_CMD
    {
        public string CustomCMD { get; set; }
    }

    public class X_CMD_Wait : X_CMD
    {
        public double TimeForWaiting_s { get; set; }
    }
}
