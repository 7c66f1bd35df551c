using System.Collections.Generic;
using Rhino.Geometry;

namespace EltaFen
{
    /// <summary>
    /// An arm, its commands and the writer factory for its controller. The commands are computed
    /// elsewhere and handed to GenerateOffLine.
    /// </summary>
    public class AssembleRobotTask
    {
        protected AssembleRobot Robot;
        protected List<X_CMD> CMDs;
        protected List<Mesh> Mesh_Collision_List_mm;
        protected bool Enable_Collision;
        protected Dictionary<string, int> Joint_Name_ID;
        protected GetOffLineGenerator GetOG;

        public AssembleRobotTask(AssembleRobot arm, List<X_CMD> xCMDs, List<Mesh> mesh_collision_list_mm, bool enable_collision, Dictionary<string, int> jnt_name_id, GetOffLineGenerator getOG)
        {
            Robot = arm;
            CMDs = xCMDs;
            Mesh_Collision_List_mm = mesh_collision_list_mm;
            Enable_Collision = enable_collision;
            Joint_Name_ID = jnt_name_id;
            GetOG = getOG;
        }

        /// <summary>
        /// Writes the task's program from the computed commands through the writer the factory
        /// makes.
        /// </summary>
        public void GenerateOffLine(List<X_CMD_Computed> cmdsComputed, string mainfilename, string filedir)
        {
            GetOG(Robot, CMDs, cmdsComputed, Joint_Name_ID).Generate(mainfilename, filedir);
        }
    }
}
