using MyCore;
using Rhino.Geometry;

namespace EltaFen
{
    /// <summary>
    /// A command once computed for the robot: its joint values, its target in metres and its time.
    /// </summary>
    public class X_CMD_Computed : CMDComputeState
    {
        public Joint_Values JointValues { get; set; } = new Joint_Values();

        public Plane SpaceTarget_m { get; set; }

        public double TimeNeeded_s { get; set; }
    }

    /// <summary>
    /// A move in joint space, with its rotational and linear joint speeds.
    /// </summary>
    public class X_CMD_JointType_Computed : X_CMD_Computed
    {
        public double Joint_Vel_Rot_rad_s { get; set; }

        public double Joint_Vel_Line_m_s { get; set; }
    }

    public class X_CMD_Joint_Computed : X_CMD_JointType_Computed
    {
    }

    public class X_CMD_PTJ_Computed : X_CMD_JointType_Computed
    {
    }

    public class X_CMD_PTJoint_Computed : X_CMD_JointType_Computed
    {
    }

    public class X_CMD_PTJoint_Fixed_Value_Computed : X_CMD_JointType_Computed
    {
    }

    public class X_CMD_LINE_Computed : X_CMD_Computed
    {
        public double Line_Space_Vel_m_s { get; set; }
    }

    public class X_CMD_LINE_Fixed_Value_Computed : X_CMD_Computed
    {
        public double Line_Space_Vel_m_s { get; set; }
    }

    public class X_CMD_CustomText_Computed : X_CMD_Computed
    {
        public string CMDstr { get; set; }
    }

    public class X_CMD_Wait_Computed : X_CMD_Computed
    {
        public double TimeForWaiting_s { get; set; }
    }
}
