using Rhino.Geometry;

namespace DalveLix.Entity
{
    /// <summary>
    /// A robot tool: its TCP as a plane in metres, relative to the flange.
    /// </summary>
    public class Tool
    {
        public Plane TCP_Pose_m { get; set; }

        public double Pose_X_m
        {
            get { return TCP_Pose_m.OriginX; }
        }

        public double Pose_Y_m
        {
            get { return TCP_Pose_m.OriginY; }
        }

        public double Pose_Z_m
        {
            get { return TCP_Pose_m.OriginZ; }
        }
    }
}
