/*
 * Converts a list of computed robot commands into a KUKA KRL program file with a .src extension.
 * Generate first picks a starting joint speed percent and a starting linear speed from the
 * commands. It then writes the header, which sets the tool frame, and appends the motion body.
 * CMDToString turns each command into KRL lines, and GetJointPercent turns a joint move's speeds
 * into a percent. The current joint percent and the current linear speed pass by reference through
 * every CMDToString call, so a speed line is emitted only when a command changes it.
 */
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using EltaFen;
using MyMath;


namespace Format_KUKA6DoFArm.old
{
    /// <summary>
    /// Writer without a joint map: the six arm axes come from joint value indices 0 to 5, and E1 to
    /// E4 are always written as 0.
    /// </summary>
    class OffLineGenerator_KUKA : OffLineGenerator
    {
        public OffLineGenerator_KUKA(SerialRobot robot, List<X_CMD> cmds, List<X_CMD_Computed> cmpcmds) : base(robot, cmds, cmpcmds)
        {
        }

        /// <summary>
        /// Returns the KRL lines for one command, often a single line. The two ref values hold the
        /// speeds already in force on the controller; the method updates them when it emits a new
        /// speed line, so the next call compares against them.
        /// </summary>
        private List<string> CMDToString(X_CMD_Computed cmd, ref double current_line_m_s, ref double current_Joint_percent, double max_vel_line_m_s, double max_vel_rot_deg_s)
        {
            // A joint move can yield two lines: a speed change and then the PTP. Any other command
            // yields one line.
            List<string> retlist = new List<string>();

            // The three joint-based command types are written the same way; each needs at least
            // six entries in JointValueList.
            if (cmd is X_CMD_Joint_Computed)
            {
                // Convert to cmd
                X_CMD_Joint_Computed cmd2 = cmd as X_CMD_Joint_Computed;

                // Get Joint Percent
                double tempJointP = GetJointPercent(cmd2, max_vel_line_m_s, max_vel_rot_deg_s);

                // Check J percent.
                if (!tempJointP.IsAlmostEqualTo(current_Joint_percent, 0.1))
                {
                    // Set the joint percent.
                    current_Joint_percent = tempJointP;

                    // Set joint percent in robot.
                    retlist.Add("BAS(#VEL_PTP," + ((int)current_Joint_percent).ToString() + ")");
                }


                // Get PTP string
                retlist.Add("PTP " + "{" + "A1 " + cmd2.JointValues.JointValueList[0].Value_mm_deg.MyToString(3) + ", "
                                      + "A2 " + cmd2.JointValues.JointValueList[1].Value_mm_deg.MyToString(3) + ", "
                                      + "A3 " + cmd2.JointValues.JointValueList[2].Value_mm_deg.MyToString(3) + ", "
                                      + "A4 " + cmd2.JointValues.JointValueList[3].Value_mm_deg.MyToString(3) + ", "
                                      + "A5 " + cmd2.JointValues.JointValueList[4].Value_mm_deg.MyToString(3) + ", "
                                      + "A6 " + cmd2.JointValues.JointValueList[5].Value_mm_deg.MyToString(3) + ", "
                                      + "E1 " + string.Format("{0}, ", 0)
                                      + "E2 " + string.Format("{0}, ", 0)
                                      + "E3 " + string.Format("{0}, ", 0)
                                      + "E4 " + string.Format("{0}", 0)
                                      + "}"
                                      + " C_PTP");
            }
            else if (cmd is X_CMD_PTJ_Computed)
            {
                // convert to cmd
                X_CMD_PTJ_Computed cmd2 = cmd as X_CMD_PTJ_Computed;

                // Get Joint Percent
                double tempJointP = GetJointPercent(cmd2, max_vel_line_m_s, max_vel_rot_deg_s);

                // Check J percent.
                if (!tempJointP.IsAlmostEqualTo(current_Joint_percent, 0.1))
                {
                    // Set the joint percent.
                    current_Joint_percent = tempJointP;

                    // Set joint percent in robot.
                    retlist.Add("BAS(#VEL_PTP," + ((int)current_Joint_percent).ToString() + ")");
                }


                // Get PTP string
                retlist.Add("PTP " + "{" + "A1 " + cmd2.JointValues.JointValueList[0].Value_mm_deg.MyToString(3) + ", "
                                      + "A2 " + cmd2.JointValues.JointValueList[1].Value_mm_deg.MyToString(3) + ", "
                                      + "A3 " + cmd2.JointValues.JointValueList[2].Value_mm_deg.MyToString(3) + ", "
                                      + "A4 " + cmd2.JointValues.JointValueList[3].Value_mm_deg.MyToString(3) + ", "
                                      + "A5 " + cmd2.JointValues.JointValueList[4].Value_mm_deg.MyToString(3) + ", "
                                      + "A6 " + cmd2.JointValues.JointValueList[5].Value_mm_deg.MyToString(3) + ", "
                                      + "E1 " + string.Format("{0}, ", 0)
                                      + "E2 " + string.Format("{0}, ", 0)
                                      + "E3 " + string.Format("{0}, ", 0)
                                      + "E4 " + string.Format("{0}", 0)
                                      + "}"
                                      + " C_PTP");
            }
            else if (cmd is X_CMD_PTJoint_Computed)
            {
                // Convert to cmd
                X_CMD_PTJoint_Computed cmd2 = cmd as X_CMD_PTJoint_Computed;

                // Get Joint Percent
                double tempJointP = GetJointPercent(cmd2, max_vel_line_m_s, max_vel_rot_deg_s);

                // Check J percent.
                if (!tempJointP.IsAlmostEqualTo(current_Joint_percent, 0.1))
                {
                    // Set the joint percent.
                    current_Joint_percent = tempJointP;

                    // Set joint percent in robot.
                    retlist.Add("BAS(#VEL_PTP," + ((int)current_Joint_percent).ToString() + ")");
                }


                // Get PTP string
                retlist.Add("PTP " + "{" + "A1 " + cmd2.JointValues.JointValueList[0].Value_mm_deg.MyToString(3) + ", "
                                      + "A2 " + cmd2.JointValues.JointValueList[1].Value_mm_deg.MyToString(3) + ", "
                                      + "A3 " + cmd2.JointValues.JointValueList[2].Value_mm_deg.MyToString(3) + ", "
                                      + "A4 " + cmd2.JointValues.JointValueList[3].Value_mm_deg.MyToString(3) + ", "
                                      + "A5 " + cmd2.JointValues.JointValueList[4].Value_mm_deg.MyToString(3) + ", "
                                      + "A6 " + cmd2.JointValues.JointValueList[5].Value_mm_deg.MyToString(3) + ", "
                                      + "E1 " + string.Format("{0}, ", 0)
                                      + "E2 " + string.Format("{0}, ", 0)
                                      + "E3 " + string.Format("{0}, ", 0)
                                      + "E4 " + string.Format("{0}", 0)
                                      + "}"
                                      + " C_PTP");
            }
            else if (cmd is X_CMD_LINE_Computed)
            {
                // Convert to cmd
                X_CMD_LINE_Computed cmd2 = cmd as X_CMD_LINE_Computed;

                // Check line space speed
                if (!cmd2.Line_Space_Vel_m_s.IsAlmostEqualTo(current_line_m_s, 0.001))
                {
                    // The stored speed is updated before it is written, so the $VEL.CP line and
                    // later comparisons use the same value; the tolerance here is 0.001 m/s, not
                    // 0.1.
                    current_line_m_s = cmd2.Line_Space_Vel_m_s;
                    // Set line speed
                    retlist.Add("$VEL.CP=" + current_line_m_s.MyToString(3));
                }

                // The target plane is expressed as a transform from world XY and decomposed into
                // millimetre positions and A/B/C degree angles, written to two and three decimals.
                Pose_KUKA p = new Pose_KUKA(Rhino.Geometry.Transform.PlaneToPlane(Plane.WorldXY, cmd2.SpaceTarget_m));

                // Add 
                retlist.Add("LIN " + "{"
                                      + "X " + p.X_mm.MyToString(2) + ", "
                                      + "Y " + p.Y_mm.MyToString(2) + ", "
                                      + "Z " + p.Z_mm.MyToString(2) + ", "
                                      + "A " + p.A_deg.MyToString(3) + ", "
                                      + "B " + p.B_deg.MyToString(3) + ", "
                                      + "C " + p.C_deg.MyToString(3) + ", "
                                      + "E1 " + string.Format("{0}, ", 0)
                                      + "E2 " + string.Format("{0}, ", 0)
                                      + "E3 " + string.Format("{0}, ", 0)
                                      + "E4 " + string.Format("{0}", 0)
                                      + "}"
                                      + " C_DIS");
            }
            else if (cmd is X_CMD_CustomText_Computed)
            {
                // Custom text is copied into the program exactly as given, with no speed handling.
                X_CMD_CustomText_Computed cmd2 = cmd as X_CMD_CustomText_Computed;

                // Add command string to list.
                retlist.Add(cmd2.CMDstr);
            }
            else if (cmd is X_CMD_Wait_Computed)
            {
                // The wait time in seconds is written with three decimals.
                X_CMD_Wait_Computed cmd2 = cmd as X_CMD_Wait_Computed;

                // Add command string to list.
                retlist.Add("WAIT SEC " + cmd2.TimeForWaiting_s.MyToString(3));
            }
            else
            {
                // Add command string to list.
                retlist.Add("Unknown command.");
            }

            // Unrecognised command types are not skipped; the line "Unknown command." is written
            // into the program in their place.
            return retlist;
        }

        /// <summary>
        /// Scales a joint move against both speed limits and returns the smaller percent.
        /// </summary>
        private double GetJointPercent(X_CMD_JointType_Computed jcmd, double max_joint_vel_line_m_s, double max_joint_vel_rot_deg_s)
        {
            // vel deg per s
            double vel_deg_s = MathCommon.Rad2Deg(jcmd.Joint_Vel_Rot_rad_s);
            // For example, 0.5 rad/s is about 28.65 deg/s, which is 57.3% of 50 deg/s; 0.2 m/s is
            // 20% of 1.0 m/s; the method returns 20.
            double vel_m_s = jcmd.Joint_Vel_Line_m_s;

            // No clamp is applied, so a command faster than a limit gives a percent above 100.
            double p1 = (vel_deg_s / max_joint_vel_rot_deg_s) * 100;
            double p2 = (vel_m_s / max_joint_vel_line_m_s) * 100;

            // On a tie p1 is returned, which equals p2 anyway.
            if (p1 <= p2)
            {
                return p1;
            }
            else
            {
                return p2;
            }
        }

        /// <summary>
        /// The header is written to filedir\mainfilename.src, replacing any file there, and the
        /// motion body is then appended, so the two writes must stay in this order.
        /// </summary>
        public override void Generate(string mainfilename, string filedir)
        {
            // Fallback speeds used when the list has no command of the matching type: 0.1 m/s
            // linear and 10% joint.
            double current_line_speed_m_s = 0.1;
            // These maxima are the 100% reference for GetJointPercent.
            double max_joint_vel_rot_deg_s = 50.0;
            double max_joint_vel_line_m_s = 1.0;

            // The percent is stored as a double; CMDToString truncates it to an int when writing
            // BAS(#VEL_PTP), so 57.9 is written as 57.
            double current_joint_percent = 10;


            // Only X_CMD_Joint_Computed seeds the percent; the PTJ and PTJoint types do not, even
            // if they come first.
            for (int x = 0; x < CMDsComputed.Count; ++x)
            {
                if (CMDsComputed[x] is X_CMD_Joint_Computed)
                {
                    X_CMD_Joint_Computed x_cmd = (X_CMD_Joint_Computed)CMDsComputed[x];
                    // Because the seed equals the first joint move's own percent, that move emits
                    // no BAS(#VEL_PTP) line of its own.
                    current_joint_percent = GetJointPercent(x_cmd, max_joint_vel_line_m_s, max_joint_vel_rot_deg_s);
                    break;
                }
            }

            for (int x = 0; x < CMDsComputed.Count; ++x)
            {
                if (CMDsComputed[x] is X_CMD_LINE_Computed)
                {
                    // Likewise the first linear move finds this speed already current and emits no
                    // $VEL.CP line; the LIN fold below sets it instead.
                    current_line_speed_m_s = (CMDsComputed[x] as X_CMD_LINE_Computed).Line_Space_Vel_m_s;
                    break;
                }
            }

            // Get rotation.
            Euler_ZYX_deg euler = RotationRepresentor.GetEuler_ZYX(_robot.Tool.TCP_Pose_m);

            // Generate the main file txt.
            List<string> FileTxts = new List<string>();

            // Add the main text.
            FileTxts.Add("&ACCESS RVP");
            // The header lines that follow are fixed text except for the speed percent and the
            // tool frame.
            FileTxts.Add("&PARAM EDITMASK = *");
            FileTxts.Add("&PARAM TEMPLATE = C:\\KRC\\Roboter\\Template\\vorgabe");
            FileTxts.Add("DEF KUKAProg ( )");
            FileTxts.Add("");
            FileTxts.Add("GLOBAL INTERRUPT DECL 3 WHEN $STOPMESS==TRUE DO IR_STOPM ( )");
            FileTxts.Add("INTERRUPT ON 3");
            FileTxts.Add("BAS (#INITMOV,0 )");
            FileTxts.Add("");
            // InvariantCulture keeps a '.' decimal separator; the percent is written untruncated
            // here, for example 57.2957795%.
            FileTxts.Add(";FOLD STARTPOSITIONBCO SPEED IS " + string.Format(CultureInfo.InvariantCulture, "{0}%", current_joint_percent));
            FileTxts.Add("PDAT_ACT = {VEL 10,ACC 100,APO_DIST 50}");
            FileTxts.Add("FDAT_ACT = {TOOL_NO 0,BASE_NO 0,IPO_FRAME #BASE}");
            // The same untruncated percent is passed to BAS(#PTP_PARAMS, ...).
            FileTxts.Add("BAS (#PTP_PARAMS," + string.Format(CultureInfo.InvariantCulture, "{0})", current_joint_percent));
            FileTxts.Add("$BASE={X 0, Y 0, Z 0, A 0, B 0, C 0}");
            // Tool position is stored in metres and written in millimetres; the orientation comes
            // from the ZYX Euler decomposition of the tool's TCP pose.
            FileTxts.Add("$TOOL={X " + (_robot.Tool.Pose_X_m * 1000).MyToString(3) + ", "
                                     + "Y " + (_robot.Tool.Pose_Y_m * 1000).MyToString(3) + ", "
                                     + "Z " + (_robot.Tool.Pose_Z_m * 1000).MyToString(3) + ", "
                                     + "A " + euler.A_deg.MyToString(3) + ", "
                                     + "B " + euler.B_deg.MyToString(3) + ", "
                                     + "C " + euler.C_deg.MyToString(3) + "}");
            FileTxts.Add("");


            // The path is joined with a literal backslash, not Path.Combine.
            File.WriteAllLines(filedir + "\\" + mainfilename + ".src", FileTxts);

            // Generate the motion part txt.
            List<string> MotionTxts = new List<string>();

            // Find first joint based cmd and use that value.
            int i = 0;
            // Custom text before the first joint move is written ahead of it, inside the start
            // fold. Any other command before that joint move ends the fold there, and the later
            // loop writes it and everything after it.
            for (; i < CMDsComputed.Count; ++i)
            {
                // The first joint move found here is written inside the start fold and ends the
                // scan.
                if (CMDsComputed[i] is X_CMD_Joint_Computed)
                {
                    // Uses the seeded speeds, so normally only the PTP line is produced.
                    MotionTxts.AddRange(CMDToString(CMDsComputed[i], ref current_line_speed_m_s, ref current_joint_percent, max_joint_vel_line_m_s, max_joint_vel_rot_deg_s));
                    // Break skips the loop's own increment, so i is advanced here so that the
                    // remaining loop starts after the joint move.
                    ++i;
                    break;
                }
                else if (CMDsComputed[i] is X_CMD_CustomText_Computed)
                {
                    // The loop continues after custom text, so i keeps advancing.
                    MotionTxts.AddRange(CMDToString(CMDsComputed[i], ref current_line_speed_m_s, ref current_joint_percent, max_joint_vel_line_m_s, max_joint_vel_rot_deg_s));
                }
                else
                {
                    // i stays on this command, so the remaining loop writes it.
                    break;
                }
            }

            // If the list has only custom text and no joint move, i equals Count here and the
            // command fold below stays empty.
            MotionTxts.Add(";ENDFOLD");
            MotionTxts.Add("");
            // The linear speed is written to two decimals here, while CMDToString writes later
            // changes to three.
            MotionTxts.Add(";FOLD LIN SPEED IS " + current_line_speed_m_s.MyToString(2) + " m/sec, INTERPOLATION SETTINGS IN FOLD");
            MotionTxts.Add("$VEL.CP=" + current_line_speed_m_s.MyToString(2));
            MotionTxts.Add("$ADVANCE=3");
            MotionTxts.Add("$APO.CDIS=10");
            MotionTxts.Add(";ENDFOLD");
            MotionTxts.Add("");
            MotionTxts.Add(";FOLD COMMANDS IN FOLD. SELECT EDIT/FOLDS/OPEN ALL FOLDS TO DISPLAY");

            // Add remaining commands.
            for (; i < CMDsComputed.Count; ++i)
            {
                // Speed lines appear here only when a command's speed differs from the value last
                // emitted or seeded.
                MotionTxts.AddRange(CMDToString(CMDsComputed[i], ref current_line_speed_m_s, ref current_joint_percent, max_joint_vel_line_m_s, max_joint_vel_rot_deg_s));
            }

            // The first ENDFOLD closes the command fold, and END closes DEF KUKAProg from the
            // header.
            MotionTxts.Add(";ENDFOLD");
            MotionTxts.Add("END");

            // Appends to the file written by the header step.
            File.AppendAllLines(filedir + "\\" + mainfilename + ".src", MotionTxts);
        }
    }
}
