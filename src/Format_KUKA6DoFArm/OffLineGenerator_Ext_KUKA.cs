/*
 * Turns the computed robot command list into a KUKA KRL program file with a .src extension.
 * Generate writes a header with start speed, base and tool settings, then appends the body:
 * leading custom text and the first joint move inside the start-position fold, then a fold setting
 * path speed and interpolation, then every remaining command. CMDToString renders one command as
 * KRL lines. It carries the last written joint percentage and path speed between calls through ref
 * arguments, so a speed line appears only when the speed changes. SetA6, SetE4 and SetA6E4 look up
 * axis values by name through Joint_Name_ID, and GetJointPercent turns a joint move's speeds into
 * a percentage of fixed maxima.
 */
using EltaFen;
using MyCore;
using MyMath;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Format_KUKA6DoFArm
{
    /// <summary>
    /// The constructor only forwards to OffLineGenerator_Ext; Joint_Name_ID, CMDsComputed and
    /// _robot used below are inherited members.
    /// </summary>
    class OffLineGenerator_Ext_KUKA : OffLineGenerator_Ext
    {
        #region Fields
        /// <summary>
        /// KRL axis names in output order: indexes 0 to 5 are the arm axes A1 to A6, and 6 to 9 are
        /// the external axes E1 to E4. They serve as keys into Joint_Name_ID, which maps a name to
        /// its position in a joint value list, and as the labels written into PTP lines.
        /// </summary>
        List<string> Joint_names = new List<string>() { "A1","A2","A3","A4","A5","A6","E1","E2","E3","E4" };
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes Robot CMD_XXXX CMD_XXXX_Computed Joint_Name_Id 
        /// </summary>
        /// <param name="robot"></param>
        /// <param name="cmds"></param>
        /// <param name="cmpcmds"></param>
        /// <param name="joint_name_id"></param>
        public OffLineGenerator_Ext_KUKA(SerialRobot robot, List<X_CMD> cmds, List<X_CMD_Computed> cmpcmds, Dictionary<string, int> joint_name_id) : base(robot,cmds,cmpcmds,joint_name_id)
        {

        }
        #endregion
        #region Functions
        /// <summary>
        /// An external axis whose name is not a key in Joint_Name_ID is written as "0", so a robot
        /// without external axes still gets complete E1 to E4 fields. For example, with only E1
        /// mapped to index 6, E1 takes jvs[6] and E2 to E4 become "0".
        /// </summary>
        private void SetE4(List<Joint_Value> jvs,
            out string e1_v,out string e2_v,out string e3_v,out string e4_v)
        {
            e1_v = Joint_Name_ID.ContainsKey(Joint_names[6]) ?
              Common.MyToString(jvs[Joint_Name_ID[Joint_names[6]]].Value_mm_deg,3) : "0";
            e2_v = Joint_Name_ID.ContainsKey(Joint_names[7]) ?
              Common.MyToString(jvs[Joint_Name_ID[Joint_names[7]]].Value_mm_deg,3) : "0";
            e3_v = Joint_Name_ID.ContainsKey(Joint_names[8]) ?
              Common.MyToString(jvs[Joint_Name_ID[Joint_names[8]]].Value_mm_deg,3) : "0";
            e4_v = Joint_Name_ID.ContainsKey(Joint_names[9]) ?
              Common.MyToString(jvs[Joint_Name_ID[Joint_names[9]]].Value_mm_deg,3) : "0";
        }
        /// <summary>
        /// Unlike SetE4 there is no key check. Every name A1 to A6 must be in Joint_Name_ID, or the
        /// dictionary indexer throws KeyNotFoundException, and each mapped index must lie within
        /// jvs.
        /// </summary>
        private void SetA6(List<Joint_Value> jvs,
            out string a1_v, out string a2_v, out string a3_v, out string a4_v, out string a5_v, out string a6_v)
        {
            a1_v = Common.MyToString(jvs[Joint_Name_ID[Joint_names[0]]].Value_mm_deg,3);
            a2_v = Common.MyToString(jvs[Joint_Name_ID[Joint_names[1]]].Value_mm_deg,3);
            a3_v = Common.MyToString(jvs[Joint_Name_ID[Joint_names[2]]].Value_mm_deg,3);
            a4_v = Common.MyToString(jvs[Joint_Name_ID[Joint_names[3]]].Value_mm_deg,3);
            a5_v = Common.MyToString(jvs[Joint_Name_ID[Joint_names[4]]].Value_mm_deg,3);
            a6_v = Common.MyToString(jvs[Joint_Name_ID[Joint_names[5]]].Value_mm_deg,3);
        }
        /// <summary>
        /// Fills all ten axis strings for a PTP line by running SetA6 and then SetE4 on the same
        /// list.
        /// </summary>
        private void SetA6E4(List<Joint_Value> jvs,
            out string a1_v, out string a2_v, out string a3_v, out string a4_v, out string a5_v, out string a6_v,
            out string e1_v, out string e2_v, out string e3_v, out string e4_v
            )
        {
            SetA6(jvs, out a1_v, out a2_v, out a3_v, out a4_v, out a5_v, out a6_v);
            SetE4(jvs, out e1_v, out e2_v, out e3_v, out e4_v);
        }

        /// <summary>
        /// Picks the branch by the command's runtime type. current_line_m_s and
        /// current_Joint_percent hold the path speed and joint percentage last written to the
        /// program. A branch updates them and emits a speed line before its move only when the
        /// command's speed differs, so consecutive moves at one speed share a single speed line.
        /// The returned list always has at least one line.
        /// </summary>
        private List<string> CMDToString(X_CMD_Computed cmd, ref double current_line_m_s, ref double current_Joint_percent, double max_vel_line_m_s, double max_vel_rot_deg_s)
        {
            List<string> ss = new List<string>();
            if (cmd is X_CMD_Joint_Computed)
            {
                X_CMD_Joint_Computed jcmd = cmd as X_CMD_Joint_Computed;
                double p = GetJointPercent(jcmd, max_vel_line_m_s, max_vel_rot_deg_s);
                // A percentage within the 0.1 tolerance of the current one emits nothing. The
                // stored value is unrounded, while the written one is truncated by the int cast:
                // 57.3 is stored and written as 57, so a later 57.35 emits no line.
                if (!MathCommon.IsAlmostEqualTo( p, current_Joint_percent, 0.1)){
                    current_Joint_percent = p;
                    ss.Add(string.Format("BAS(#VEL_PTP,{0})", (int)current_Joint_percent));
                }
                string a1_v, a2_v, a3_v, a4_v, a5_v, a6_v, e1_v, e2_v, e3_v, e4_v;
                SetA6E4(jcmd.JointValues.JointValueList, 
                    out a1_v, out a2_v, out a3_v, out a4_v, out a5_v, out a6_v, out e1_v, out e2_v, out e3_v, out e4_v);
                // Joint values are taken from Value_mm_deg and close with C_PTP approximation; the
                // other PTP branches write the same fields with literal axis names.
                ss.Add("PTP {" + Joint_names[0] + " " + a1_v + ", "
                                    + Joint_names[1] + " " + a2_v + ", "
                                    + Joint_names[2] + " " + a3_v + ", "
                                    + Joint_names[3] + " " + a4_v + ", "
                                    + Joint_names[4] + "  " + a5_v + ", "
                                    + Joint_names[5] + " " + a6_v + ", "
                                    + Joint_names[6] + " " + e1_v + ", "
                                    + Joint_names[7] + " " + e2_v + ", "
                                    + Joint_names[8] + " " + e3_v + ", "
                                    + Joint_names[9] + " " + e4_v + "} C_PTP"
                                    );
            }
            else if (cmd is X_CMD_PTJ_Computed)
            {
                // Renders this command type exactly as the joint branch does, with the same
                // percentage check and PTP line.
                X_CMD_PTJ_Computed pcmd = cmd as X_CMD_PTJ_Computed;
                double p = GetJointPercent(pcmd, max_vel_line_m_s, max_vel_rot_deg_s);
                if (!MathCommon.IsAlmostEqualTo(p, current_Joint_percent, 0.1))
                {
                    current_Joint_percent = p;
                    ss.Add(string.Format("BAS(#VEL_PTP,{0})", (int)current_Joint_percent));
                }
                string a1_v, a2_v, a3_v, a4_v, a5_v, a6_v, e1_v, e2_v, e3_v, e4_v;
                SetA6E4(pcmd.JointValues.JointValueList, out a1_v, out a2_v, out a3_v, out a4_v, out a5_v, out a6_v, out e1_v, out e2_v, out e3_v, out e4_v);
                ss.Add("PTP {A1 " + a1_v +
                    ", A2 " + a2_v +
                    ", A3 " + a3_v +
                    ", A4 " + a4_v +
                    ", A5 " + a5_v +
                    ", A6 " + a6_v +
                    ", E1 " + e1_v +
                    ", E2 " + e2_v +
                    ", E3 " + e3_v +
                    ", E4 " + e4_v +                    
                    "} C_PTP");
            }
            else if (cmd is X_CMD_PTJoint_Computed)
            {
                // Same percentage check and PTP line as the two branches above, read from this
                // command's JointValues list.
                X_CMD_PTJoint_Computed pjcmd = cmd as X_CMD_PTJoint_Computed;
                double p = GetJointPercent(pjcmd, max_vel_line_m_s, max_vel_rot_deg_s);
                if (!MathCommon.IsAlmostEqualTo(p, current_Joint_percent, 0.1))
                {
                    current_Joint_percent = p;
                    ss.Add(string.Format("BAS(#VEL_PTP,{0})", (int)current_Joint_percent));
                }
                string a1_v, a2_v, a3_v, a4_v, a5_v, a6_v, e1_v, e2_v, e3_v, e4_v;
                SetA6E4(pjcmd.JointValues.JointValueList, out a1_v, out a2_v, out a3_v, out a4_v, out a5_v, out a6_v, out e1_v, out e2_v, out e3_v, out e4_v);
                ss.Add("PTP {A1 " + a1_v +
                    ", A2 " + a2_v +
                    ", A3 " + a3_v +
                    ", A4 " + a4_v +
                    ", A5 " + a5_v +
                    ", A6 " + a6_v +
                    ", E1 " + e1_v +
                    ", E2 " + e2_v +
                    ", E3 " + e3_v +
                    ", E4 " + e4_v +
                    "} C_PTP");
            }
            else if (cmd is X_CMD_PTJoint_Fixed_Value_Computed)
            {
                X_CMD_PTJoint_Fixed_Value_Computed pjfcmd = cmd as X_CMD_PTJoint_Fixed_Value_Computed;
                double p = GetJointPercent(pjfcmd, max_vel_line_m_s, max_vel_rot_deg_s);
                if (!MathCommon.IsAlmostEqualTo(p, current_Joint_percent, 0.1))
                {
                    current_Joint_percent = p;
                    ss.Add(string.Format("BAS(#VEL_PTP,{0})", (int)current_Joint_percent));
                }
                string a1_v, a2_v, a3_v, a4_v, a5_v, a6_v, e1_v, e2_v, e3_v, e4_v;
                SetA6E4(pjfcmd.JointValues.JointValueList, out a1_v, out a2_v, out a3_v, out a4_v, out a5_v, out a6_v, out e1_v, out e2_v, out e3_v, out e4_v);
                ss.Add("PTP {A1 " + a1_v +
                    ", A2 " + a2_v +
                    ", A3 " + a3_v +
                    ", A4 " + a4_v +
                    ", A5 " + a5_v +
                    ", A6 " + a6_v +
                    ", E1 " + e1_v +
                    ", E2 " + e2_v +
                    ", E3 " + e3_v +
                    ", E4 " + e4_v +
                    "} C_PTP");
            }
            else if (cmd is X_CMD_LINE_Computed)
            {
                X_CMD_LINE_Computed lcmd = cmd as X_CMD_LINE_Computed;
                // Path speed uses a tighter 0.001 tolerance than the joint percentage. With a
                // current 0.1 and a command at 0.25, $VEL.CP is written with 0.25 and 0.25 is
                // stored.
                if (!MathCommon.IsAlmostEqualTo(lcmd.Line_Space_Vel_m_s, current_line_m_s, 0.001)){
                    current_line_m_s = lcmd.Line_Space_Vel_m_s;
                    ss.Add("$VEL.CP=" + Common.MyToString(current_line_m_s,3));
                }
                string e1_v, e2_v, e3_v, e4_v;
                // Only the external axes come from joint values here; the arm position is given by
                // the Cartesian target instead.
                SetE4(lcmd.JointValues.JointValueList, out e1_v, out e2_v, out e3_v, out e4_v);                
                // Pose_KUKA is built from the transform that maps world XY onto the target plane.
                // Its position values fill the LIN fields with precision argument 2 and its angles
                // with 3.
                Pose_KUKA p = new Pose_KUKA(Rhino.Geometry.Transform.PlaneToPlane(Rhino.Geometry.Plane.WorldXY, lcmd.SpaceTarget_m));
                ss.Add("LIN {X " + Common.MyToString(p.X_mm,2) +
                    ", Y " + Common.MyToString(p.Y_mm,2) +
                    ", Z " + Common.MyToString(p.Z_mm,2) +
                    ", A " + Common.MyToString(p.A_deg,3) +
                    ", B " + Common.MyToString(p.B_deg,3) +
                    ", C " + Common.MyToString(p.C_deg,3) +
                    ", E1 " + e1_v +
                    ", E2 " + e2_v +
                    ", E3 " + e3_v +
                    ", E4 " + e4_v +
                    "} C_DIS");

            }
            else if (cmd is X_CMD_LINE_Fixed_Value_Computed)
            {
                // Same rendering as the LIN branch above, including the path-speed check.
                X_CMD_LINE_Fixed_Value_Computed lfcmd = cmd as X_CMD_LINE_Fixed_Value_Computed;
                if (!MathCommon.IsAlmostEqualTo(lfcmd.Line_Space_Vel_m_s, current_line_m_s, 0.001))
                {
                    current_line_m_s = lfcmd.Line_Space_Vel_m_s;
                    ss.Add("$VEL.CP=" + Common.MyToString(current_line_m_s,3));
                }
                string e1_v, e2_v, e3_v, e4_v;
                SetE4(lfcmd.JointValues.JointValueList, out e1_v, out e2_v, out e3_v, out e4_v);
                Pose_KUKA p = new Pose_KUKA(Rhino.Geometry.Transform.PlaneToPlane(Rhino.Geometry.Plane.WorldXY, lfcmd.SpaceTarget_m));
                ss.Add("LIN {X " + Common.MyToString(p.X_mm,2) +
                    ", Y " + Common.MyToString(p.Y_mm,2) +
                    ", Z " + Common.MyToString(p.Z_mm,2) +
                    ", A " + Common.MyToString(p.A_deg,3) +
                    ", B " + Common.MyToString(p.B_deg,3) +
                    ", C " + Common.MyToString(p.C_deg,3) +
                    ", E1 " + e1_v +
                    ", E2 " + e2_v +
                    ", E3 " + e3_v +
                    ", E4 " + e4_v +
                    "} C_DIS");
            }
            else if (cmd is X_CMD_CustomText_Computed)
            {
                X_CMD_CustomText_Computed ccmd = cmd as X_CMD_CustomText_Computed;
                // Custom text is copied into the program unchanged and leaves both tracked speeds
                // as they are.
                ss.Add(ccmd.CMDstr);

            }
            else if (cmd is X_CMD_Wait_Computed)
            {
                X_CMD_Wait_Computed wcmd = cmd as X_CMD_Wait_Computed;
                // Wait time in seconds, with precision argument 3.
                ss.Add("WAIT SEC " + Common.MyToString(wcmd.TimeForWaiting_s,3));

            }
            else
            {
                // Any other command type still yields a line in the program: this placeholder
                // text.
                ss.Add("Unknown command.");
            }

            return ss;
        }
        /// <summary>
        /// The rotational speed, converted from rad/s to deg/s, and the linear speed are each taken
        /// as a percentage of their maximum, and the smaller is returned. With maxima of 1 m/s and
        /// 50 deg/s, 0.5 rad/s is about 28.65 deg/s or 57.3%, and 0.2 m/s is 20%, so the result is
        /// 20.
        /// </summary>
        private double GetJointPercent(X_CMD_JointType_Computed jcmd,double max_joint_vel_line_m_s,double max_joint_vel_rot_deg_s)
        {
            double vj_deg = MathCommon.Rad2Deg(jcmd.Joint_Vel_Rot_rad_s);
            
            double vl = jcmd.Joint_Vel_Line_m_s;
            
            double p_deg = vj_deg / max_joint_vel_rot_deg_s * 100;
            double p_l = vl / max_joint_vel_line_m_s * 100;
            if (p_deg <= p_l)
                return p_deg;
            return p_l;
        }
        public override void Generate(string mainfilename, string filedir)
        {
            #region Initialization
            // These defaults stay in force when no matching command is found: path speed 0.1 m/s
            // and joint percentage 10. The maxima are fixed here and shared by every percentage
            // computed in this run.
            double current_Line_m_s = 0.1,
                max_joint_vel_lin_m_s = 1,
                max_joint_vel_rot_deg_s = 50,
                current_Joint_percent =10;
            #region Get Current Position
            // Joins directory and name with a backslash and adds .src; any existing file at this
            // path is replaced below.
            string full_file_path = filedir + "\\" + mainfilename + ".src";
            // Seeds the joint percentage from the first X_CMD_Joint_Computed only; the PTJ and
            // fixed-value joint types are not considered. Because the seed equals that command's
            // own percentage, its later CMDToString call emits no BAS(#VEL_PTP) line, since
            // BAS(#PTP_PARAMS) in the header already sets that speed.
            for (int j = 0; j < CMDsComputed.Count; j++)
            {
                if (CMDsComputed[j] is X_CMD_Joint_Computed)
                {
                    X_CMD_Joint_Computed jcmd = (X_CMD_Joint_Computed)CMDsComputed[j];
                    current_Joint_percent = GetJointPercent(jcmd, max_joint_vel_lin_m_s, max_joint_vel_rot_deg_s);
                    break;
                }
            }
            
            // Seeds the path speed from the first X_CMD_LINE_Computed, so that LIN later skips its
            // $VEL.CP line; the fixed-value line type is not considered.
            for (int k = 0; k < CMDsComputed.Count; k++)
            {
                if (CMDsComputed[k] is X_CMD_LINE_Computed)
                {
                    current_Line_m_s = (CMDsComputed[k] as X_CMD_LINE_Computed).Line_Space_Vel_m_s;
                    break;
                }
            }
            
            #endregion
            // Tool orientation as ZYX Euler angles in degrees, used for the $TOOL frame in the
            // header.
            Euler_ZYX_deg angles = RotationRepresentor.GetEuler_ZYX(_robot.Tool.TCP_Pose_m);
            #endregion
            #region Generate INI
            // The header holds the interrupt declaration, initial move setup, start speed and a
            // zero base frame. The start percentage is formatted with the invariant culture and
            // without rounding, unlike the truncated value in BAS(#VEL_PTP) lines. The tool offset
            // goes from metres to millimetres by the factor 1000, so 0.25 m becomes 250.
            List<string> ss_ini = new List<string>()
            {
                "&ACCESS RVP",
                "&PARAM EDITMASK = *",
                "&PARAM TEMPLATE = C:\\KRC\\Roboter\\Template\\vorgabe",
                "DEF KUKAProg ( )",
                "",
                "GLOBAL INTERRUPT DECL 3 WHEN $STOPMESS==TRUE DO IR_STOPM ( )",
                "INTERRUPT ON 3",
                "BAS (#INITMOV,0 )",
                "",
                ";FOLD STARTPOSITIONBCO SPEED IS " + string.Format(CultureInfo.InvariantCulture, "{0}%",current_Joint_percent),
                "PDAT_ACT = {VEL 10,ACC 100,APO_DIST 50}",
                "FDAT_ACT = {TOOL_NO 0,BASE_NO 0,IPO_FRAME #BASE}",
                "BAS (#PTP_PARAMS,"+ string.Format(CultureInfo.InvariantCulture, "{0})",current_Joint_percent),
                "$BASE={X 0, Y 0, Z 0, A 0, B 0, C 0}",
                "$TOOL={X "+Common.MyToString(_robot.Tool.Pose_X_m * 1000,3) +
                ", Y "+Common.MyToString(_robot.Tool.Pose_Y_m * 1000,3) +
                ", Z "+Common.MyToString(_robot.Tool.Pose_Z_m * 1000,3) +
                ", A "+Common.MyToString(angles.A_deg,3) +
                ", B "+Common.MyToString(angles.B_deg,3) +
                ", C "+Common.MyToString(angles.C_deg,3) +
                "}",
                "",
            };
            // WriteAllLines replaces any existing file, so this must run before the AppendAllLines
            // call below.
            File.WriteAllLines(full_file_path, ss_ini);
            #endregion
            #region Generate SRC
            //Generate src
            List<string> ss_src = new List<string>();int i;
            // Emits leading custom text lines and the first joint move inside the start-position
            // fold. The i++ before break moves i past that joint move, so the loop below
            // continues after it and does not write it again. Any other command before it ends
            // the fold there, and the loop below writes it and everything after it.
            for (i = 0; i < CMDsComputed.Count; i++)
            {
                if (CMDsComputed[i] is X_CMD_Joint_Computed)
                {
                    ss_src.AddRange(CMDToString(CMDsComputed[i], ref current_Line_m_s, ref current_Joint_percent, max_joint_vel_lin_m_s, max_joint_vel_rot_deg_s));
                    i ++;
                    break;

                }
                else if (CMDsComputed[i] is X_CMD_CustomText_Computed)
                {
                    ss_src.AddRange(CMDToString(CMDsComputed[i], ref current_Line_m_s, ref current_Joint_percent, max_joint_vel_lin_m_s, max_joint_vel_rot_deg_s));
                }
                else
                {
                    break;
                }
            }
            // Closes the start-position fold and writes the seeded path speed with precision
            // argument 2, together with fixed advance and approximation-distance settings. The
            // first loop cannot change that speed, since it renders only joint moves and custom
            // text.
            ss_src.AddRange(new List<string>()
            {

                ";ENDFOLD",
                "",

                ";FOLD LIN SPEED IS " + Common.MyToString(current_Line_m_s,2) + " m/sec, INTERPOLATION SETTINGS IN FOLD",
                "$VEL.CP=" + Common.MyToString(current_Line_m_s,2),

                "$ADVANCE=3",
                "$APO.CDIS=10",
                ";ENDFOLD",
                "",
                ";FOLD COMMANDS IN FOLD. SELECT EDIT/FOLDS/OPEN ALL FOLDS TO DISPLAY"

            });
            // Renders every remaining command from the index the first loop left, with the same
            // speed state, so speed lines appear only where a value differs from the one before.
            for (; i < CMDsComputed.Count; i++)
            {
                ss_src.AddRange(CMDToString(CMDsComputed[i], ref current_Line_m_s, ref current_Joint_percent, max_joint_vel_lin_m_s, max_joint_vel_rot_deg_s));
            }
            // Closes the commands fold and then the DEF block opened in the header.
            ss_src.Add(";ENDFOLD");
            ss_src.Add("END");
            // Appends to the file written with the header, so the header must be written first;
            // the whole body goes out in this one write.
            File.AppendAllLines(full_file_path, ss_src);
            #endregion
        }
        #endregion
    }
}
