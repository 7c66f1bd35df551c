/*
 * Runs the Step arm task end to end into a fresh temporary folder and checks, line by line, the
 * text files it writes. Every test goes through WriteThroughTask, so the files come from the
 * generator the task builds through its factory. Main.srp refers to the overlap declared in
 * _project.srd and calls numbered subprograms. Each subprogram has a .srp command file and a .srd
 * data file holding the declarations those commands name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EltaFen;
using Example;
using Format_Step6DoFArm;
using Rhino.Geometry;
using Xunit;

namespace Tests
{
    public class StepTests
    {
        /// <summary>
        /// The caller's map instance goes straight to the task, so a test can read any entries the
        /// task adds afterwards. The lambda forwards its four arguments unchanged to the generator
        /// constructor.
        /// </summary>
        static void WriteThroughTask(List<X_CMD> cmds, Dictionary<string, int> map, string dir)
        {
            new ArmTask_Step(Scene.Robot(), cmds, new List<Mesh>(), false, map,
                (robot, xcmds, cmpcmds, joint_name_id) => new OffLineGenerator_Step(robot, xcmds, cmpcmds, joint_name_id))
                .GenerateOffLine(Scene.Computed(false), "Main", dir);
        }

        [Fact]
        public void TaskWritesStepProgramAndFillsEmptyJointMap()
        {
            string dir = TempDir.New();
            Dictionary<string, int> map = new Dictionary<string, int>();
            WriteThroughTask(Scene.Commands(), map, dir);

            Assert.Equal(new[] { "Ovl(olr0);", "ProgCall(program0);" }, File.ReadAllLines(Path.Combine(dir, "Main.srp")));
            Assert.Empty(File.ReadAllLines(Path.Combine(dir, "Main.srd")));
            Assert.Equal("OVERLAPREL olr0 := 100", File.ReadAllLines(Path.Combine(dir, "_project.srd")).Last());
            // One counter is shared by every declaration kind, so each suffix is that
            // declaration's line position in program0.srd (dyn0, ap1, cp2, dyn3 and so on). The
            // output and wait lines declare nothing and take no number.
            Assert.Equal(new[]
            {
                "Dyn(dyn0);",
                "PTP(ap1,NULL,NULL,NULL,tool1,WORLD);",
                "PTP(cp2,NULL,NULL,NULL,tool1,WORLD);",
                "Dyn(dyn3);",
                "Lin(cp4,NULL,NULL,NULL,tool1,WORLD);",
                "Dyn(dyn5);",
                "Lin(cp6,NULL,NULL,NULL,tool1,WORLD);",
                "Lin(cp7,NULL,NULL,NULL,tool1,WORLD);",
                "$OUT[1]=TRUE",
                "WaitTime(1500);",
            }, File.ReadAllLines(Path.Combine(dir, "program0.srp")));
            Assert.Equal(new[]
            {
                "DYNAMIC dyn0 :={ 100, 5000, 5000, 50000, 300, 900, 900, 9000, 10, 100, 100, 100 }",
                "AXISPOS ap1 := { 500.000, 30.000, 0.000, -90.000, 90.000, 0.000, 90.000, 0.000, 0, 0, 0, 0, 0, 0 }",
                "CARTPOS cp2 := { 500.000, 0.000, 500.000, 0.000, 0.000, 90.000, 0, 0, 0, 0, 0, 0, 0 }",
                "DYNAMIC dyn3 :={ 100.000, 5000, 5000, 50000, 300, 900, 900, 9000, 10, 100, 100, 100 }",
                "CARTPOS cp4 := { 600.000, 100.000, 400.000, 26.565, 24.095, 39.232, 0, 0, 0, 0, 0, 0, 0 }",
                "DYNAMIC dyn5 :={ 250.000, 5000, 5000, 50000, 300, 900, 900, 9000, 10, 100, 100, 100 }",
                "CARTPOS cp6 := { 600.000, 300.000, 400.000, 26.565, 24.095, 39.232, 0, 0, 0, 0, 0, 0, 0 }",
                "CARTPOS cp7 := { 600.000, 300.000, 200.000, 26.565, 24.095, 39.232, 0, 0, 0, 0, 0, 0, 0 }",
            }, File.ReadAllLines(Path.Combine(dir, "program0.srd")));

            // Auxiliary axes come first in the robot's joints.
            Assert.Equal(new Dictionary<string, int>
            {
                { "E1", 0 }, { "E2", 1 }, { "A1", 2 }, { "A2", 3 }, { "A3", 4 }, { "A4", 5 }, { "A5", 6 }, { "A6", 7 }
            }, map);
        }

        [Fact]
        public void LineFirstGetsItsOwnDynamicBesideTheDefault()
        {
            string dir = TempDir.New();
            // GetRange(2, 1) keeps only the third scene command, a linear move. The program still
            // opens with the default dyn0, then the move's own dyn1, then its position as cp2.
            WriteThroughTask(Scene.Commands().GetRange(2, 1), new Dictionary<string, int>(), dir);

            Assert.Equal(new[] { "Dyn(dyn0);", "Dyn(dyn1);", "Lin(cp2,NULL,NULL,NULL,tool1,WORLD);" },
                File.ReadAllLines(Path.Combine(dir, "program0.srp")));
            // Only the second space-separated token of each declaration is compared, so "DYNAMIC
            // dyn0 :=..." gives dyn0.
            Assert.Equal(new[] { "dyn0", "dyn1", "cp2" },
                File.ReadAllLines(Path.Combine(dir, "program0.srd")).Select(line => line.Split(' ')[1]));
        }

        [Fact]
        public void SplitsAfter9990RecordsAndSelectsDefaultDynamicOnlyInFirstProgram()
        {
            string dir = TempDir.New();
            // The cast makes ToList yield List<X_CMD>, which the helper's parameter needs.
            List<X_CMD> waits = Enumerable.Range(0, 9995).Select(i => (X_CMD)new X_CMD_Wait { TimeForWaiting_s = 0.25 }).ToList();
            WriteThroughTask(waits, new Dictionary<string, int>(), dir);

            Assert.Equal(new[] { "Ovl(olr0);", "ProgCall(program0);", "ProgCall(program1);" }, File.ReadAllLines(Path.Combine(dir, "Main.srp")));
            string[] first = File.ReadAllLines(Path.Combine(dir, "program0.srp"));
            // Of the 9990 lines, one is Dyn(dyn0) and 9989 are waits, so 9995 − 9989 = 6 waits
            // spill into program1. A wait of 0.25 s is written as WaitTime(250).
            Assert.Equal(9990, first.Length);
            Assert.Equal("Dyn(dyn0);", first[0]);
            Assert.Equal(Enumerable.Repeat("WaitTime(250);", 6), File.ReadAllLines(Path.Combine(dir, "program1.srp")));
            Assert.Empty(File.ReadAllLines(Path.Combine(dir, "program1.srd")));
            Assert.False(File.Exists(Path.Combine(dir, "program2.srp")));
        }
    }
}
