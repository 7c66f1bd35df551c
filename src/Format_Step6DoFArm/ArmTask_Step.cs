/*
 * Adds nothing to AssembleRobotTask: its only member is a constructor that passes all six
 * arguments unchanged to the base constructor.
 */
using System.Collections.Generic;
using EltaFen;


namespace Format_Step6DoFArm
{
    class ArmTask_Step : AssembleRobotTask
    {
        public ArmTask_Step(AssembleRobot arm, List<X_CMD> xCMDs,  List<Rhino.Geometry.Mesh> mesh_collision_list_mm, bool enable_collision, Dictionary<string, int> jnt_name_id, GetOffLineGenerator getOG)
            : base(arm, xCMDs,  mesh_collision_list_mm, enable_collision, jnt_name_id, getOG)
        {

        }
    }
}
