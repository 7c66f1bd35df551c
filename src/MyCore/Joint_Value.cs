using System.Collections.Generic;

namespace MyCore
{
    /// <summary>
    /// One joint's value, in metres for a LineMove joint and in radians for the others.
    /// </summary>
    public class Joint_Value
    {
        public JointType JointType { get; set; }

        public double Value_m_rad { get; set; }

        /// <summary>
        /// The value in millimetres for a LineMove joint, in degrees for the others.
        /// </summary>
        public double Value_mm_deg
        {
            get
            {
                return JointType == JointType.LineMove ? Value_m_rad * 1000 : MyMath.MathCommon.Rad2Deg(Value_m_rad);
            }
        }
    }

    /// <summary>
    /// The joint values of one robot pose, in the order of the robot's joints.
    /// </summary>
    public class Joint_Values
    {
        public List<Joint_Value> JointValueList { get; set; } = new List<Joint_Value>();
    }
}
