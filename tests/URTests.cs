/*
 * Writes a UR script for the shared scene through ArmTask_UR and an OffLineGenerator_UR factory,
 * run under a German culture, then compares URProg.script line by line.
 */
using System.Collections.Generic;
using System.IO;
using Example;
using Format_UR6DoFArm;
using Rhino.Geometry;
using Xunit;

namespace Tests
{
    public class URTests
    {
        [Fact]
        public void TaskWritesURScript()
        {
            string dir = TempDir.New();
            // Written where the culture uses decimal commas; the script still gets points.
            Culture.German(() => new ArmTask_UR(Scene.Robot(), Scene.Commands(), new List<Mesh>(), false, new Dictionary<string, int>(),
                (robot, cmds, cmpcmds, map) => new OffLineGenerator_UR(robot, cmds, cmpcmds, map))
                .GenerateOffLine(Scene.Computed(false), "URProg", dir));

            // The file is named after the URProg argument, while the function defined and called
            // inside is myprog. Body lines are indented two spaces, the tool is set before the
            // moves, and the 1.5 s wait is written as sleep(1.500).
            Assert.Equal(new[]
            {
                "def myprog():",
                "  set_tcp(p[0.010, -0.020, 0.150, 0.000, 0.785, 0.000])",
                "  movej([0.0000, -1.5708, 1.5708, 0.0000, 1.5708, 0.0000],t=2.000,r=0.001)",
                "  movej([0.5236, -0.7854, 1.0472, 0.0000, 0.7854, 1.5708],t=1.250,r=0.001)",
                "  movel(p[0.6000, 0.1000, 0.4000, 0.5831, 0.2415, 0.7599],t=0.5000,r=0.001)",
                "  movel(p[0.6000, 0.3000, 0.4000, 0.5831, 0.2415, 0.7599],t=1.5000,r=0.001)",
                "  movel(p[0.6000, 0.3000, 0.2000, 0.5831, 0.2415, 0.7599],t=2.5000,r=0.001)",
                "  $OUT[1]=TRUE",
                "  sleep(1.500)",
                "end",
                "myprog()",
            }, File.ReadAllLines(Path.Combine(dir, "URProg.script")));
        }
    }
}
