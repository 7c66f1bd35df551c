/*
 * Turns a list of robot commands into text program files. Generate walks the commands and asks
 * CMDToString for each instruction and its matching data record. It adds a Dyn speed record
 * whenever a linear move's velocity changes. It writes the collected lines into numbered
 * programN.srp/.srd pairs once the count limit is reached or the commands end. Main.srp then sets
 * overlap olr0 and calls each program in order, while _project.srd defines olr0 and fixed integer
 * constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using EltaFen;
using MyMath;

namespace Format_Step6DoFArm
{
    class OffLineGenerator_Step : OffLineGenerator
    {
        Dictionary<string, int> Joint_name_id;

        List<string> Joint_names = new List<string> {
            "A1", "A2", "A3", "A4", "A5", "A6",
            "E1", "E2", "E3", "E4"
        };

        /// <summary>
        /// The joint name map is either taken from the caller or, when empty, filled into the
        /// caller's own dictionary from the arm's joint count.
        /// </summary>
        public OffLineGenerator_Step(SerialRobot robot, List<X_CMD> cmds, List<X_CMD_Computed> cmpcmds, Dictionary<string, int> joint_name_id) :
            base(robot, cmds, cmpcmds)

        {
            // A non-empty map is stored as given and no default names are added.
            if (joint_name_id.Count > 0) // user defined joint order
            {
                this.Joint_name_id = joint_name_id;
                return;
            }

            // The last six joints become A1..A6 and any leading joints become E1..En; with 8
            // joints, count is 2, so A1→2 … A6→7, E1→0 and E2→1.
            int count = (robot as Arm).Joints_space_m_rad.Count - 6; //all aux axes count
            for (int i = count; i < (robot as Arm).Joints_space_m_rad.Count; i++)
            {
                joint_name_id.Add("A" + string.Format("{0}", (i - count + 1)), i);
            }
            //go on adding the E axis
            for (int i = 0; i < count; i++)
            {
                joint_name_id.Add("E" + string.Format("{0}", (i + 1)), i);
            }
        }

        /// <summary>
        /// Joins position in mm and Euler A, B, C in degrees as six comma-separated values, each
        /// formatted with pn as its precision argument.
        /// </summary>
        private string GetPose_STEP(Pos_XYZ_Euler_XYZ_Step pose, int pn)
        {
            string myPose = Common.MyToString(pose.X_mm, pn) + ", " +
                Common.MyToString(pose.Y_mm, pn) + ", " +
                Common.MyToString(pose.Z_mm, pn) + ", " +

             Common.MyToString(pose.E_XYZ.A_deg, pn) + ", " +
              Common.MyToString(pose.E_XYZ.B_deg, pn) + ", " +
              Common.MyToString(pose.E_XYZ.C_deg, pn);

            return myPose;
        }

        /// <summary>
        /// Returns the instruction line for one command and, through pose, the data definition it
        /// references; id makes the ap/cp names unique within the current file, and every move uses
        /// tool1 in the WORLD frame.
        /// </summary>
        string CMDToString(int id, X_CMD cmd, ref string pose)
        {
            string zeroExtAxes = "0, 0, 0, 0, 0, 0";
            string posename;
            int tool_id = 1;
            string tool_command = string.Format("tool{0}", tool_id);
            if (cmd is X_CMD_Joint) //AP
            {
                var jcmd = cmd as X_CMD_Joint;
                posename = string.Format("ap{0}", id);

                // Each joint value is followed by ", " so the six zero external-axis values can be
                // appended directly after the last one.
                string jointValues = " ";
                for (int i = 0; i < jcmd.RawJointValue_mm_deg.Count; i++)
                {
                    jointValues += Common.MyToString(jcmd.RawJointValue_mm_deg[i], 3) + ", ";
                }
                pose = "AXISPOS " + posename + " := {" + jointValues + zeroExtAxes + " }";
                return "PTP(" + posename + ",NULL,NULL,NULL," + tool_command + ",WORLD);";
            }
            else if (cmd is X_CMD_PTJoint)
            {
                X_CMD_PTJoint ptcmd = cmd as X_CMD_PTJoint;
                Rhino.Geometry.Plane world = Rhino.Geometry.Plane.WorldXY;

                // The target plane is expressed relative to WorldXY and converted into the
                // XYZ-plus-Euler form that GetPose_STEP prints.
                Pos_XYZ_Euler_XYZ_Step target = new Pos_XYZ_Euler_XYZ_Step(
                    MathCommon.TransformsOfPlane(ref ptcmd.RealTarget_mm, ref world));

                posename = string.Format("cp{0}", id);
                string motionType = ", 0";
                pose = "CARTPOS " + posename + " := { " + GetPose_STEP(target, 3) + ", " + zeroExtAxes + motionType + " }";
                return "PTP(" + posename + ",NULL,NULL,NULL," + tool_command + ",WORLD);";
            }
            else if (cmd is X_CMD_LINE)
            {
                var lcmd = cmd as X_CMD_LINE;
                Rhino.Geometry.Plane world = Rhino.Geometry.Plane.WorldXY;
                Pos_XYZ_Euler_XYZ_Step target = new Pos_XYZ_Euler_XYZ_Step(
                MathCommon.TransformsOfPlane(ref lcmd.Space_Target_mm, ref world));

                posename = string.Format("cp{0}", id);
                string motionType = ", 0";
                pose = "CARTPOS " + posename + " := { " + GetPose_STEP(target, 3) + ", " + zeroExtAxes + motionType + " }";
                return "Lin(" + posename + ",NULL,NULL,NULL," + tool_command + ",WORLD);";
            }
            else if (cmd is X_CMD_CustomText)
            {
                // Custom text and wait commands leave pose untouched, so the caller's empty string
                // adds no data record.
                return (cmd as X_CMD_CustomText).CustomCMD;
            }
            else if (cmd is X_CMD_Wait)
            {
                X_CMD_Wait cmd_wait = cmd as X_CMD_Wait;
                // Seconds become milliseconds, rounded by Convert.ToUInt32; 1.5 s gives
                // WaitTime(1500), and a negative time throws OverflowException.
                return string.Format("WaitTime({0});", Convert.ToUInt32(cmd_wait.TimeForWaiting_s * 1000));
            }
            else
            {
                // Unrecognised commands still produce a line, so every command occupies one
                // program line.
                return "unknown cmd;";
            }
        }

        /// <summary>
        /// Builds a DYNAMIC record whose first field is the new linear velocity and whose remaining
        /// fields, including the closing brace, are fixed; the returned Dyn line selects it.
        /// </summary>
        string GetOffline_velchange_STEP(int id, double newlinvel, ref string newdata)
        {
            string dyna_command_lin_180 = "5000, 5000, 50000, 300, 900, 900, 9000, 10, 100, 100, 100 }";
            newdata = "DYNAMIC dyn" + string.Format("{0}", id) + " :=" + "{ " + Common.MyToString(newlinvel, 3) + ", " + dyna_command_lin_180;
            return "Dyn(dyn" + string.Format("{0}", id) + ");";
        }

        public override void Generate(string mainfilename, string filedir)
        {

            // Starts at 0 so the first linear move with a nonzero speed emits a Dyn record; it is
            // not reset between files.
            double lastLineVel = 0;
            //create Main.srp

            string str_all_program_path = @"\Main.srp";
            string str_all_program_path_full = filedir + str_all_program_path;
            // Ovl(olr0) comes first so the overlap defined in _project.srd is set before any
            // ProgCall added below; with no commands only this line is written.
            List<string> callProgramList = new List<string>() { "Ovl(olr0);" };

            string str_main_var_path = @"\Main.srd";
            string str_main_var_path_full = filedir + str_main_var_path;
            List<string> mainVarList = new List<string>();

            string str_project_var_path = @"\_project.srd";
            string str_project_var_path_full = filedir + str_project_var_path;
            List<string> projectVarList = new List<string> {
                "INT Int_0  :=0","INT Int_1  :=1","INT Int_2  :=2",
                "INT Int_3  :=3","INT Int_4  :=4","INT Int_5  :=5",
                "INT Int_6  :=6","INT Int_7  :=7","INT Int_8  :=8",
                "INT Int_9  :=9","INT Int_10 :=10","INT Int_11 :=11",
                "INT Int_12 :=12","INT Int_13 :=13","INT Int_14 :=14",
                "INT Int_15 :=15", "OVERLAPREL olr0 := 100"
            };

            List<string> programList = new List<string>();
            List<string> programVarList = new List<string>(); //first data : default dynamic
            programVarList.Add("DYNAMIC dyn0 :={ 100, 5000, 5000, 50000, 300, 900, 900, 9000, 10, 100, 100, 100 }");

            // lineCount counts both speed records and commands. It is checked after each command,
            // so a file holds at most 9991 of them. It starts at 1 because the default dyn0 is the
            // first record of the first file.
            int chunkSize = 9990;
            int lineCount = 1;

            int programCount = 0;

            List<string> program_path_list = new List<string>(); //for programX.srp
            List<string> program_var_path_list = new List<string>(); //for programX.srd

            //create the programX.srp
            for (int i = 0; i < this.CMDs.Count; i++)
            {
                // if line, velocity check
                if (this.CMDs[i] is X_CMD_LINE)
                {
                    var lincmd = (X_CMD_LINE)this.CMDs[i];
                    // Speeds within the 0.1 tolerance passed here count as unchanged, so no extra
                    // Dyn record is emitted.
                    if (!MathCommon.IsAlmostEqualTo(lincmd.Line_Space_Vel_mm_s, lastLineVel, 0.1))
                    {
                        string newv = "";
                        programList.Add(GetOffline_velchange_STEP(lineCount, lincmd.Line_Space_Vel_mm_s, ref newv));
                        lineCount++;
                        programVarList.Add(newv);
                        lastLineVel = lincmd.Line_Space_Vel_mm_s;
                    }
                }

                string newdata = "";
                programList.Add(CMDToString(lineCount, this.CMDs[i], ref newdata));
                lineCount++;
                // Only commands that define a pose add a data record to the current .srd.
                if (newdata != "")
                {
                    programVarList.Add(newdata);
                }



                // Flushes the collected lines when the limit is reached or at the final command,
                // so the last partial file is always written.
                if (lineCount >= chunkSize || i == (this.CMDs.Count - 1))
                {
                    string filepath = filedir + string.Format("\\program{0}.srp", programCount);
                    program_path_list.Add(filepath);

                    string filevarpath = filedir + string.Format("\\program{0}.srd", programCount);
                    program_var_path_list.Add(filevarpath);

                    string text = string.Format("ProgCall(program{0});", programCount);
                    callProgramList.Add(text);

                    // Only the first file starts with Dyn(dyn0), because dyn0 is defined only in
                    // the first .srd before the lists are cleared.
                    if (program_path_list.Count == 1) //the first program
                    {
                        programList.Insert(0, "Dyn(dyn0);");
                    }

                    if (programList.Count > 0)
                    {
                        WriteFile(program_path_list.Last(), programList);
                        WriteFile(program_var_path_list.Last(), programVarList); //var program
                    }

                    programList.Clear();
                    programVarList.Clear();
                    // Names restart at 0 in each later file; each file has its own .srd.
                    lineCount = 0;
                    programCount++;
                }
            }

            // Written after all chunks so Main.srp lists every ProgCall; Main.srd stays empty
            // since nothing is added to mainVarList.
            WriteFile(str_all_program_path_full, callProgramList);
            WriteFile(str_main_var_path_full, mainVarList);
            WriteFile(str_project_var_path_full, projectVarList);
        }

        /// <summary>
        /// Overwrites any existing file and ends every line with a bare '\n', not
        /// Environment.NewLine.
        /// </summary>
        void WriteFile(string filepath, List<string> lines)
        {
            using (StreamWriter writer = new StreamWriter(filepath))
            {
                foreach (string line in lines)
                {
                    writer.Write(line);
                    writer.Write('\n');
                }
            }
        }
    }
}
