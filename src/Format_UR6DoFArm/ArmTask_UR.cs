/*
 * Declares an arm task type that adds no members of its own and passes every constructor argument
 * unchanged to AssembleRobotTask.
 */
using System.Collections.Generic;


using EltaFen;

namespace Format_UR6DoFArm
{
    class ArmTask_UR : AssembleRobotTask
    {
    
        public ArmTask_UR(AssembleRobot arm, List<X_CMD> x_CMDs, List<Rhino.Geometry.Mesh> mesh_collision_list_mm, bool enable_collision, Dictionary<string, int> jnt_name_id, GetOffLineGenerator getOG)
            : base(arm, x_CMDs, mesh_collision_list_mm, enable_collision, jnt_name_id,getOG)
        {
     
        }
    }
}
