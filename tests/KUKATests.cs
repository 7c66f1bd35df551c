/*
 * Runs the new and old KUKA writers on Scene's commands and compares the .src lines they write.
 * The new writer takes E1 and E2 from the joint values through KUKAMap. The old one writes only A1
 * to A6, writes zeros for E1 to E4, and prints "Unknown command." for fixed-value kinds. Two tests
 * feed a LIN and a wait before the first joint move under a decimal-comma culture. One test checks
 * that a map lacking the arm axes fails, and one checks that each bitmap is 24 by 24.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using EltaFen;
using Example;
using Format_KUKA6DoFArm;
using Xunit;

namespace Tests
{
    public class KUKATests
    {
        /// <summary>
        /// Scene's tool offset of 0.01, -0.02, 0.15 m becomes 10, -20, 150 mm, and its x axis,
        /// tilted toward -Z, gives B 45.
        /// </summary>
        const string Tool = "$TOOL={X 10.000, Y -20.000, Z 150.000, A 0.000, B 45.000, C 0.000}";

        /// <summary>
        /// The lines after the header: the start fold, the speed fold and the commands.
        /// </summary>
        static string[] Body(string dir)
        {
            string[] lines = File.ReadAllLines(Path.Combine(dir, "KUKAProg.src"));
            Assert.Equal("DEF KUKAProg ( )", lines[3]);
            // The 25 % comes from the first command, a joint move whose Joint_Vel_Line_m_s is
            // 0.25; setting it to 0.375 below gives 37.5 %.
            Assert.Equal(";FOLD STARTPOSITIONBCO SPEED IS 25%", lines[9]);
            Assert.Equal(Tool, lines[14]);
            return lines.Skip(16).ToArray();
        }

        /// <summary>
        /// Writes a LIN and a wait followed by a joint move at 37.5 %, where the culture uses decimal
        /// commas, and returns the lines after the start fold and the speed fold.
        /// </summary>
        static string[] LinAndWaitBeforeJointMove(Func<List<X_CMD_Computed>, OffLineGenerator> writer)
        {
            // In Computed(true), index 0 is the joint move, 2 is the first LIN and 6 is the wait.
            // Raising the joint move's line speed to 0.375 becomes the 37.5 % checked below.
            List<X_CMD_Computed> all = Scene.Computed(true);
            ((X_CMD_Joint_Computed)all[0]).Joint_Vel_Line_m_s = 0.375;
            string dir = TempDir.New();
            // The list puts the LIN and the wait before the joint move. The expected lines show
            // that the start fold still takes its speed from that joint move. The German culture
            // would turn 37.5 into 37,5 if the writer followed the current culture.
            Culture.German(() => writer(new List<X_CMD_Computed> { all[2], all[6], all[0] }).Generate("KUKAProg", dir));

            string[] lines = File.ReadAllLines(Path.Combine(dir, "KUKAProg.src"));
            Assert.Equal(";FOLD STARTPOSITIONBCO SPEED IS 37.5%", lines[9]);
            Assert.Equal("BAS (#PTP_PARAMS,37.5)", lines[12]);
            Assert.Equal(";ENDFOLD", lines[16]);
            // Lines from 25 on hold the commands, as the callers' expected arrays show.
            return lines.Skip(25).ToArray();
        }

        [Fact]
        public void ExtWriterWritesExternalAxesAndSpeedRecords()
        {
            string dir = TempDir.New();
            new OffLineGenerator_Ext_KUKA(Scene.Robot(), Scene.Commands(), Scene.Computed(true), Scene.KUKAMap()).Generate("KUKAProg", dir);

            // The LIN fold's 0.10 m/sec comes from the first LIN's 100 mm/s. The second LIN, at
            // 250 mm/s, adds $VEL.CP=0.250, while the third, at 250.05 mm/s, adds no line. E1 on
            // the LINs is 1 + i * 0.1 m, written as 1000, 1100 and 1200 mm. The two fixed-value
            // commands end the list: a PTP at 50 % and a LIN after $VEL.CP=0.500.
            Assert.Equal(new[]
            {
                "PTP {A1 0.000, A2 -90.000, A3 90.000, A4 0.000, A5  90.000, A6 0.000, E1 500.000, E2 30.000, E3 0, E4 0} C_PTP",
                ";ENDFOLD",
                "",
                ";FOLD LIN SPEED IS 0.10 m/sec, INTERPOLATION SETTINGS IN FOLD",
                "$VEL.CP=0.10",
                "$ADVANCE=3",
                "$APO.CDIS=10",
                ";ENDFOLD",
                "",
                ";FOLD COMMANDS IN FOLD. SELECT EDIT/FOLDS/OPEN ALL FOLDS TO DISPLAY",
                "BAS(#VEL_PTP,40)",
                "PTP {A1 30.000, A2 -45.000, A3 60.000, A4 0.000, A5 45.000, A6 90.000, E1 800.000, E2 -45.000, E3 0, E4 0} C_PTP",
                "LIN {X 600.00, Y 100.00, Z 400.00, A 45.000, B 0.000, C 35.264, E1 1000.000, E2 45.000, E3 0, E4 0} C_DIS",
                "$VEL.CP=0.250",
                "LIN {X 600.00, Y 300.00, Z 400.00, A 45.000, B 0.000, C 35.264, E1 1100.000, E2 45.000, E3 0, E4 0} C_DIS",
                "LIN {X 600.00, Y 300.00, Z 200.00, A 45.000, B 0.000, C 35.264, E1 1200.000, E2 45.000, E3 0, E4 0} C_DIS",
                "$OUT[1]=TRUE",
                "WAIT SEC 1.500",
                "BAS(#VEL_PTP,50)",
                "PTP {A1 0.000, A2 -90.000, A3 90.000, A4 0.000, A5 90.000, A6 0.000, E1 500.000, E2 30.000, E3 0, E4 0} C_PTP",
                "$VEL.CP=0.500",
                "LIN {X 600.00, Y 100.00, Z 400.00, A 45.000, B 0.000, C 35.264, E1 1000.000, E2 45.000, E3 0, E4 0} C_DIS",
                ";ENDFOLD",
                "END",
            }, Body(dir));
        }

        [Fact]
        public void ExtWriterKeepsCommandsBeforeTheFirstJointMove()
        {
            Assert.Equal(new[]
            {
                "LIN {X 600.00, Y 100.00, Z 400.00, A 45.000, B 0.000, C 35.264, E1 1000.000, E2 45.000, E3 0, E4 0} C_DIS",
                "WAIT SEC 1.500",
                "PTP {A1 0.000, A2 -90.000, A3 90.000, A4 0.000, A5  90.000, A6 0.000, E1 500.000, E2 30.000, E3 0, E4 0} C_PTP",
                ";ENDFOLD",
                "END",
            }, LinAndWaitBeforeJointMove(cmds => new OffLineGenerator_Ext_KUKA(Scene.Robot(), Scene.Commands(), cmds, Scene.KUKAMap())));
        }

        [Fact]
        public void ExtWriterNeedsA1ToA6InItsMap()
        {
            // The map holds only E1 and E2. Construction succeeds and only Generate throws, so the
            // lookup of A1 to A6 happens while writing.
            OffLineGenerator_Ext_KUKA writer = new OffLineGenerator_Ext_KUKA(Scene.Robot(), Scene.Commands(), Scene.Computed(true),
                new Dictionary<string, int> { { "E1", 6 }, { "E2", 7 } });

            Assert.Throws<KeyNotFoundException>(() => writer.Generate("KUKAProg", TempDir.New()));
        }

        [Fact]
        public void OldWriterWritesArmOnlyAndUnknownForFixedValueKinds()
        {
            string dir = TempDir.New();
            new Format_KUKA6DoFArm.old.OffLineGenerator_KUKA(Scene.Robot(), Scene.Commands(), Scene.Computed(true)).Generate("KUKAProg", dir);

            // body[0] is the first PTP. Skip(10) jumps past the fold lines between it and the
            // commands, the same ten lines the new writer's expected output shows.
            string[] body = Body(dir);
            Assert.Equal("PTP {A1 0.000, A2 -90.000, A3 90.000, A4 0.000, A5 90.000, A6 0.000, E1 0, E2 0, E3 0, E4 0} C_PTP", body[0]);
            Assert.Equal(new[]
            {
                "BAS(#VEL_PTP,40)",
                "PTP {A1 30.000, A2 -45.000, A3 60.000, A4 0.000, A5 45.000, A6 90.000, E1 0, E2 0, E3 0, E4 0} C_PTP",
                "LIN {X 600.00, Y 100.00, Z 400.00, A 45.000, B 0.000, C 35.264, E1 0, E2 0, E3 0, E4 0} C_DIS",
                "$VEL.CP=0.250",
                "LIN {X 600.00, Y 300.00, Z 400.00, A 45.000, B 0.000, C 35.264, E1 0, E2 0, E3 0, E4 0} C_DIS",
                "LIN {X 600.00, Y 300.00, Z 200.00, A 45.000, B 0.000, C 35.264, E1 0, E2 0, E3 0, E4 0} C_DIS",
                "$OUT[1]=TRUE",
                "WAIT SEC 1.500",
                "Unknown command.",
                "Unknown command.",
                ";ENDFOLD",
                "END",
            }, body.Skip(10));
        }

        [Fact]
        public void OldWriterKeepsCommandsBeforeTheFirstJointMove()
        {
            Assert.Equal(new[]
            {
                "LIN {X 600.00, Y 100.00, Z 400.00, A 45.000, B 0.000, C 35.264, E1 0, E2 0, E3 0, E4 0} C_DIS",
                "WAIT SEC 1.500",
                "PTP {A1 0.000, A2 -90.000, A3 90.000, A4 0.000, A5 90.000, A6 0.000, E1 0, E2 0, E3 0, E4 0} C_PTP",
                ";ENDFOLD",
                "END",
            }, LinAndWaitBeforeJointMove(cmds => new Format_KUKA6DoFArm.old.OffLineGenerator_KUKA(Scene.Robot(), Scene.Commands(), cmds)));
        }

        [Fact]
        public void BitmapsLoad()
        {
            foreach (Bitmap bitmap in new[] { KUKARes.KUKA, KUKARes.KUKALogo, KUKARes.Offline_bg, KUKARes.ornament_test })
            {
                // Every KUKA bitmap is 24 by 24 pixels.
                Assert.Equal(new Size(24, 24), bitmap.Size);
            }
        }
    }
}
