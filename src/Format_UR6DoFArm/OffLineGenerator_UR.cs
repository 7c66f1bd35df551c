/*
 * Turns a list of computed robot commands into a script text file for a six-axis arm. The
 * constructor stores or fills a table from joint labels to joint indices. CMDToString renders each
 * computed command as one indented script line. Generate writes a program header with the tool
 * setting, then one line per command in order, then the closing lines. Generate reads the
 * inherited CMDsComputed list, so that list must already hold the commands to be written.
 */
using System.Collections.Generic;
using System.Globalization;

using System.IO;
using EltaFen;
using MyCore;
using Rhino.Geometry;
using MyMath;

namespace Format_UR6DoFArm
{
    class OffLineGenerator_UR : OffLineGenerator
    {
        /// <summary>
        /// Maps labels such as "A1" or "E1" to their index in the arm's joint list; it is assigned
        /// only when the caller passes a non-empty table.
        /// </summary>
        private Dictionary<string, int> Joint_name_id;
        private List<string> Joint_names = new List<string>(){"A1","A2","A3","A4","A5","A6",
                                                              "E1","E2","E3","E4"};

        public OffLineGenerator_UR(SerialRobot robot,
                                   List<X_CMD> cmds, 
                                   List<X_CMD_Computed> cmpcmds, 
                                   Dictionary<string, int> joint_name_id)
            : base(robot,cmds,cmpcmds)
        {
            // A non-empty table from the caller is kept as given; an empty one is filled in place,
            // so the caller's own dictionary receives the default labels.
            if (joint_name_id.Count > 0)
            {
                Joint_name_id = joint_name_id;
            }
            else
            {
                // Joints beyond the last six are treated as external axes at the front of the
                // list; with 8 joints aux_count is 2, giving A1..A6 mapped to 2..7, E1 to 0 and E2
                // to 1.
                int aux_count = (robot as Arm).Joints_space_m_rad.Count - 6;
                for (int i = aux_count;
                         i < (robot as Arm).Joints_space_m_rad.Count;
                         i++)
                {
                    joint_name_id.Add("A" + string.Format("{0}", i - aux_count + 1), i);
                }

                for (int i = 0; i < aux_count; i++)
                {
                    joint_name_id.Add("E" + string.Format("{0}", i + 1), i);
                }
            }

        }
        private string CMDToString(X_CMD_Computed cmd)
        {
            // Any command type not matched below produces this text, so a line is still emitted
            // for it.
            string string_convert = "Unknown cmd";
            if (cmd is X_CMD_JointType_Computed)
            {
                // Only the first six joint values are written, each to 4 decimals, with the time
                // to 3 decimals and a fixed blend radius of 0.001.
                string_convert = "  movej([" + 
                                 Common.MyToString(cmd.JointValues.JointValueList[0].Value_m_rad, 4) + ", " +
                                 Common.MyToString(cmd.JointValues.JointValueList[1].Value_m_rad, 4) + ", " +
                                 Common.MyToString(cmd.JointValues.JointValueList[2].Value_m_rad, 4) + ", " +
                                 Common.MyToString(cmd.JointValues.JointValueList[3].Value_m_rad, 4) + ", " +
                                 Common.MyToString(cmd.JointValues.JointValueList[4].Value_m_rad, 4) + ", " +
                                 Common.MyToString(cmd.JointValues.JointValueList[5].Value_m_rad, 4) +
                                 "],t=" + Common.MyToString(cmd.TimeNeeded_s, 3)+ ",r=0.001)" ;
            }
            else if (cmd is X_CMD_LINE_Computed)
            {
                X_CMD_LINE_Computed lcmd = cmd as X_CMD_LINE_Computed;
                // The orientation is the transform that maps the world XY plane onto the target
                // plane, turned into a rotation vector for the last three pose entries; time here
                // uses 4 decimals, not 3.
                RotVector_rad rotv = MathCommon.GetRotVec(Transform.PlaneToPlane(Plane.WorldXY, lcmd.SpaceTarget_m));
                string_convert = "  movel(p[" +
                                 Common.MyToString(cmd.SpaceTarget_m.OriginX, 4) + ", " +
                                 Common.MyToString(cmd.SpaceTarget_m.OriginY, 4) + ", " +
                                 Common.MyToString(cmd.SpaceTarget_m.OriginZ, 4) + ", " +
                                 Common.MyToString(rotv.Rx, 4) + ", " +
                                 Common.MyToString(rotv.Ry, 4) + ", " +
                                 Common.MyToString(rotv.Rz, 4) +
                                 "],t=" + Common.MyToString(cmd.TimeNeeded_s, 4) + ",r=0.001)";
            }
            else if (cmd is X_CMD_CustomText_Computed)
            {
                X_CMD_CustomText_Computed ccmd = cmd as X_CMD_CustomText_Computed;
                // Custom text passes through unchanged apart from the two-space indent that places
                // it inside the function body.
                string_convert = "  " + ccmd.CMDstr;
            }
            else if (cmd is X_CMD_Wait_Computed)
            {
                X_CMD_Wait_Computed wcmd = cmd as X_CMD_Wait_Computed;
                // The wait time is written to 3 decimals as a sleep call.
                string_convert = "  sleep(" + Common.MyToString(wcmd.TimeForWaiting_s, 3) + ")";
            }
            return string_convert;
        }
        /// <summary>
        /// Builds the same text as the single-argument overload for each command type; Generate
        /// calls the single-argument form.
        /// </summary>
        private string CMDToString(X_CMD_Computed cmd,
                                   ref double current_line_vel_m_s,
                                   ref double current_rotate_vel_rad_s)
        {
            string string_convert = "Unknown cmd";
            if (cmd is X_CMD_JointType_Computed)
            {
                string_convert = "  movej([" +
                                 Common.MyToString(cmd.JointValues.JointValueList[0].Value_m_rad, 4) + ", " +
                                 Common.MyToString(cmd.JointValues.JointValueList[1].Value_m_rad, 4) + ", " +
                                 Common.MyToString(cmd.JointValues.JointValueList[2].Value_m_rad, 4) + ", " +
                                 Common.MyToString(cmd.JointValues.JointValueList[3].Value_m_rad, 4) + ", " +
                                 Common.MyToString(cmd.JointValues.JointValueList[4].Value_m_rad, 4) + ", " +
                                 Common.MyToString(cmd.JointValues.JointValueList[5].Value_m_rad, 4) +
                                 "],t=" + Common.MyToString(cmd.TimeNeeded_s, 3) + ",r=0.001)";
            }
            else if (cmd is X_CMD_LINE_Computed)
            {
                X_CMD_LINE_Computed lcmd = cmd as X_CMD_LINE_Computed;
                RotVector_rad rotv = MathCommon.GetRotVec(Transform.PlaneToPlane(Plane.WorldXY, lcmd.SpaceTarget_m));
                string_convert = "  movel(p[" +
                                 Common.MyToString(cmd.SpaceTarget_m.OriginX, 4) + ", " +
                                 Common.MyToString(cmd.SpaceTarget_m.OriginY, 4) + ", " +
                                 Common.MyToString(cmd.SpaceTarget_m.OriginZ, 4) + ", " +
                                 Common.MyToString(rotv.Rx, 4) + ", " +
                                 Common.MyToString(rotv.Ry, 4) + ", " +
                                 Common.MyToString(rotv.Rz, 4) +
                                 "],t=" + Common.MyToString(cmd.TimeNeeded_s, 4) + ",r=0.001)";
            }
            else if (cmd is X_CMD_CustomText_Computed)
            {
                X_CMD_CustomText_Computed ccmd = cmd as X_CMD_CustomText_Computed;
                string_convert = "  " + ccmd.CMDstr;
            }
            else if (cmd is X_CMD_Wait_Computed)
            {
                X_CMD_Wait_Computed wcmd = cmd as X_CMD_Wait_Computed;
                string_convert = "  sleep(" + Common.MyToString(wcmd.TimeForWaiting_s, 3) + ")";
            }
            return string_convert;
        }

        public override void Generate(string mainfilename, string filedir = null)
        {

            #region 写入.script文件
            // A null filedir concatenates as an empty string, so the path then begins with a
            // backslash.
            string filename = filedir + "\\" + mainfilename + ".script";
            string str_robotprog = "def myprog():";
            // The tool's TCP pose is converted to a rotation vector so that set_tcp gets position
            // and orientation as six numbers.
            RotVector_rad TCP_VectorR = RotationRepresentor.GetRotVector(_robot.Tool.TCP_Pose_m);

            // InvariantCulture keeps the decimal separator a dot whatever the machine's locale;
            // each value is written to 3 decimals.
            string str_tcp = "  set_tcp(p["
                           + string.Format(CultureInfo.InvariantCulture, "{0:F3}, {1:F3}, {2:F3},", _robot.Tool.Pose_X_m, _robot.Tool.Pose_Y_m, _robot.Tool.Pose_Z_m)
                           + string.Format(CultureInfo.InvariantCulture, " {0:F3}, {1:F3}, {2:F3}", TCP_VectorR.Rx, TCP_VectorR.Ry, TCP_VectorR.Rz)
                           + "])";


            List<string> initialtext = new List<string>() { str_robotprog, str_tcp };
            // WriteAllLines creates or overwrites the file, so each run starts from just these two
            // header lines before the body is appended.
            File.WriteAllLines(filename, initialtext);

            List<string> contents = new List<string>();

            // Commands are written in list order, one script line each, including the fallback
            // text for unmatched types.
            for (int i = 0; i < CMDsComputed.Count; i++)
            {
                contents.Add(CMDToString(CMDsComputed[i]));
            }
            // These lines close the def block and then call myprog, so the defined program is
            // invoked by the script.
            contents.Add("end");
            contents.Add("myprog()");
            File.AppendAllLines(filename, contents);
            #endregion
        }
    }
}
