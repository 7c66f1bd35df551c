using System.Collections.Generic;

namespace EltaFen
{
    /// <summary>
    /// Makes the writer for a task: the shape of the writers' constructors that take a joint map.
    /// </summary>
    public delegate OffLineGenerator GetOffLineGenerator(SerialRobot robot, List<X_CMD> cmds, List<X_CMD_Computed> cmpcmds, Dictionary<string, int> joint_name_id);

    /// <summary>
    /// Writes a robot's commands as a program for one controller.
    /// </summary>
    public abstract class OffLineGenerator
    {
        protected SerialRobot _robot;
        protected List<X_CMD> CMDs;
        protected List<X_CMD_Computed> CMDsComputed;

        protected OffLineGenerator(SerialRobot robot, List<X_CMD> cmds, List<X_CMD_Computed> cmpcmds)
        {
            _robot = robot;
            CMDs = cmds;
            CMDsComputed = cmpcmds;
        }

        /// <summary>
        /// Writes the program named mainfilename into the folder filedir.
        /// </summary>
        public abstract void Generate(string mainfilename, string filedir);
    }

    /// <summary>
    /// A writer that also knows which joint value holds which axis.
    /// </summary>
    public abstract class OffLineGenerator_Ext : OffLineGenerator
    {
        /// <summary>
        /// Axis name (A1..A6, E1..E4) to its index in the joint values.
        /// </summary>
        protected Dictionary<string, int> Joint_Name_ID;

        protected OffLineGenerator_Ext(SerialRobot robot, List<X_CMD> cmds, List<X_CMD_Computed> cmpcmds, Dictionary<string, int> joint_name_id)
            : base(robot, cmds, cmpcmds)
        {
            Joint_Name_ID = joint_name_id;
        }
    }
}
