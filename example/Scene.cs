using System;
using System.Collections.Generic;
using DalveLix.Entity;
using EltaFen;
using MyCore;
using Rhino.Geometry;

namespace Example
{
    /// <summary>
    /// What the host hands the library: an arm with two external axes (E1 a linear track, E2 a
    /// turntable) before A1 to A6, a tool, the user's commands and the commands as computed.
    /// </summary>
    static class Scene
    {
        /// <summary>
        /// The orientation of every LIN target: x along (1, 1, 0), y along (-1, 1, 1).
        /// </summary>
        static Plane Target_m(double x, double y, double z)
        {
            return new Plane(new Point3d(x, y, z), new Vector3d(1, 1, 0), new Vector3d(-1, 1, 1));
        }

        /// <summary>
        /// The point target: turned 90 degrees about Z.
        /// </summary>
        static readonly Plane Point_m = new Plane(new Point3d(0.5, 0, 0.5), new Vector3d(0, 1, 0), new Vector3d(-1, 0, 0));

        static readonly Plane[] Lines_m = { Target_m(0.6, 0.1, 0.4), Target_m(0.6, 0.3, 0.4), Target_m(0.6, 0.3, 0.2) };

        static readonly double[] Lines_mm_s = { 100, 250, 250.05 };

        static Plane ToMillimetres(Plane plane_m)
        {
            Plane plane_mm = plane_m;
            plane_mm.Origin = new Point3d(plane_m.Origin.X * 1000, plane_m.Origin.Y * 1000, plane_m.Origin.Z * 1000);
            return plane_mm;
        }

        static double Rad(double deg)
        {
            return deg * Math.PI / 180;
        }

        /// <summary>
        /// A computed command's joint values: A1 to A6 in degrees, then E1 in metres and E2 in
        /// degrees. The UR and old KUKA writers read the first six as the arm; the KUKA map says
        /// where E1 and E2 are.
        /// </summary>
        static Joint_Values Joints(double e1_m, double e2_deg, params double[] a_deg)
        {
            Joint_Values values = new Joint_Values();
            foreach (double a in a_deg)
            {
                values.JointValueList.Add(new Joint_Value { JointType = JointType.Hinge, Value_m_rad = Rad(a) });
            }
            values.JointValueList.Add(new Joint_Value { JointType = JointType.LineMove, Value_m_rad = e1_m });
            values.JointValueList.Add(new Joint_Value { JointType = JointType.Hinge, Value_m_rad = Rad(e2_deg) });
            return values;
        }

        /// <summary>
        /// Where the KUKA writer finds each axis in Joints: A1 to A6 first, then E1 and E2.
        /// </summary>
        public static Dictionary<string, int> KUKAMap()
        {
            return new Dictionary<string, int>
            {
                { "A1", 0 }, { "A2", 1 }, { "A3", 2 }, { "A4", 3 }, { "A5", 4 }, { "A6", 5 }, { "E1", 6 }, { "E2", 7 }
            };
        }

        public static AssembleRobot Robot()
        {
            AssembleRobot robot = new AssembleRobot
            {
                // 10 mm, -20 mm, 150 mm off the flange, tilted 45 degrees about Y.
                Tool = new Tool { TCP_Pose_m = new Plane(new Point3d(0.01, -0.02, 0.15), new Vector3d(1, 0, -1), new Vector3d(0, 1, 0)) }
            };
            // The joints in chain order: E1, E2, then A1 to A6.
            robot.Joints_space_m_rad.Add(new Joint_Value { JointType = JointType.LineMove });
            for (int i = 0; i < 7; i++)
            {
                robot.Joints_space_m_rad.Add(new Joint_Value { JointType = JointType.Hinge });
            }
            return robot;
        }

        public static List<X_CMD> Commands()
        {
            List<X_CMD> cmds = new List<X_CMD>
            {
                new X_CMD_Joint { RawJointValue_mm_deg = new List<double> { 500, 30, 0, -90, 90, 0, 90, 0 } },
                new X_CMD_PTJoint { RealTarget_mm = ToMillimetres(Point_m) }
            };
            for (int i = 0; i < Lines_m.Length; i++)
            {
                cmds.Add(new X_CMD_LINE { Space_Target_mm = ToMillimetres(Lines_m[i]), Line_Space_Vel_mm_s = Lines_mm_s[i] });
            }
            cmds.Add(new X_CMD_CustomText { CustomCMD = "$OUT[1]=TRUE" });
            cmds.Add(new X_CMD_Wait { TimeForWaiting_s = 1.5 });
            return cmds;
        }

        /// <summary>
        /// The commands as computed; with fixedValueKinds (KUKA) a fixed-value point move and a
        /// fixed-value line follow them.
        /// </summary>
        public static List<X_CMD_Computed> Computed(bool fixedValueKinds)
        {
            List<X_CMD_Computed> cmds = new List<X_CMD_Computed>
            {
                // 25 % of the line limit is tighter than 60 % of the rotation limit.
                new X_CMD_Joint_Computed { JointValues = Joints(0.5, 30, 0, -90, 90, 0, 90, 0), Joint_Vel_Rot_rad_s = Rad(30), Joint_Vel_Line_m_s = 0.25, TimeNeeded_s = 2 },
                // 40 % of the rotation limit is tighter than 75 % of the line limit.
                new X_CMD_PTJoint_Computed { JointValues = Joints(0.8, -45, 30, -45, 60, 0, 45, 90), SpaceTarget_m = Point_m, Joint_Vel_Rot_rad_s = Rad(20), Joint_Vel_Line_m_s = 0.75, TimeNeeded_s = 1.25 }
            };
            for (int i = 0; i < Lines_m.Length; i++)
            {
                cmds.Add(new X_CMD_LINE_Computed { JointValues = Joints(1 + i * 0.1, 45, 10, -60, 70, 5, 50, 15), SpaceTarget_m = Lines_m[i], Line_Space_Vel_m_s = Lines_mm_s[i] / 1000, TimeNeeded_s = 0.5 + i });
            }
            cmds.Add(new X_CMD_CustomText_Computed { CMDstr = "$OUT[1]=TRUE" });
            cmds.Add(new X_CMD_Wait_Computed { TimeForWaiting_s = 1.5 });
            if (fixedValueKinds)
            {
                cmds.Add(new X_CMD_PTJoint_Fixed_Value_Computed { JointValues = Joints(0.5, 30, 0, -90, 90, 0, 90, 0), SpaceTarget_m = Point_m, Joint_Vel_Rot_rad_s = Rad(30), Joint_Vel_Line_m_s = 0.5, TimeNeeded_s = 2 });
                cmds.Add(new X_CMD_LINE_Fixed_Value_Computed { JointValues = Joints(1, 45, 10, -60, 70, 5, 50, 15), SpaceTarget_m = Lines_m[0], Line_Space_Vel_m_s = 0.5, TimeNeeded_s = 1 });
            }
            return cmds;
        }
    }
}
