using System.Collections.Generic;
using DalveLix.Entity;
using MyCore;

namespace EltaFen
{
    /// <summary>
    /// A robot whose links form one chain, ending in a tool.
    /// </summary>
    public class SerialRobot : PureRobot
    {
        public Tool Tool { get; set; }
    }

    public class Arm : SerialRobot
    {
        /// <summary>
        /// The joints in chain order, external axes first.
        /// </summary>
        public List<Joint_Value> Joints_space_m_rad { get; set; } = new List<Joint_Value>();
    }

    /// <summary>
    /// The arm as assembled for a task.
    /// </summary>
    public class AssembleRobot : Arm
    {
    }
}
