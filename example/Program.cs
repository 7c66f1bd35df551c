/*
 * Writes Scene's program for four controllers, each into its own folder under the root given as
 * the first argument (or "programs"), and prints each folder's files. The Step and UR programs go
 * through task objects whose factory lambdas build the writer from the robot, the commands, the
 * computed commands and the joint map. The new and old KUKA writers are built directly and get the
 * computed list with the fixed-value moves added. Then the tool parameter is read and driven
 * through the host's set-one and set-several actions, and the sizes of the KUKA bitmaps are
 * printed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using EltaFen;
using EltaFen.Entity;
using Format_KUKA6DoFArm;
using Format_Step6DoFArm;
using Format_UR6DoFArm;
using Rhino.Geometry;

namespace Example
{
    /// <summary>
    /// Writes the Step, UR, KUKA and old KUKA programs of Scene into folders under the folder given
    /// on the command line, then uses Tool_Param as the host does and reads the KUKA bitmaps.
    /// </summary>
    static class Program
    {
        static string Folder(string root, string name)
        {
            string dir = Path.Combine(root, name);
            // Does nothing when the folder already exists, so a second run writes into the same
            // folders.
            Directory.CreateDirectory(dir);
            return dir;
        }

        static void PrintFiles(string dir)
        {
            string[] files = Directory.GetFiles(dir);
            // The ordinal sort keeps the printed order independent of the file system and of the
            // current culture.
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                Console.WriteLine(file);
            }
        }

        static void Main(string[] args)
        {
            string root = args.Length > 0 ? args[0] : "programs";

            Dictionary<string, int> stepMap = new Dictionary<string, int>();
            string stepDir = Folder(root, "step");
            new ArmTask_Step(Scene.Robot(), Scene.Commands(), new List<Mesh>(), false, stepMap,
                (robot, cmds, cmpcmds, map) => new OffLineGenerator_Step(robot, cmds, cmpcmds, map))
                .GenerateOffLine(Scene.Computed(false), "Main", stepDir);
            // Printed after GenerateOffLine, so it shows the map as it stands once the Step
            // program has been written.
            Console.WriteLine("Step joint map: " + string.Join(", ", stepMap));
            PrintFiles(stepDir);

            string urDir = Folder(root, "ur");
            new ArmTask_UR(Scene.Robot(), Scene.Commands(), new List<Mesh>(), false, new Dictionary<string, int>(),
                (robot, cmds, cmpcmds, map) => new OffLineGenerator_UR(robot, cmds, cmpcmds, map))
                .GenerateOffLine(Scene.Computed(false), "URProg", urDir);
            PrintFiles(urDir);

            string kukaDir = Folder(root, "kuka");
            // Scene.KUKAMap tells this writer that E1 and E2 sit at indices 6 and 7 of each
            // command's joint values.
            new OffLineGenerator_Ext_KUKA(Scene.Robot(), Scene.Commands(), Scene.Computed(true), Scene.KUKAMap()).Generate("KUKAProg", kukaDir);
            PrintFiles(kukaDir);

            string oldKukaDir = Folder(root, "kuka_old");
            new Format_KUKA6DoFArm.old.OffLineGenerator_KUKA(Scene.Robot(), Scene.Commands(), Scene.Computed(true)).Generate("KUKAProg", oldKukaDir);
            PrintFiles(oldKukaDir);

            Tool_Param param = new Tool_Param();
            Console.WriteLine("Tool_Param: {0} / {1} / {2} in {3} > {4}, {5}, {6}, icon: {7}",
                param.Name, param.NickName, param.Description, param.Category, param.SubCategory,
                param.ComponentGuid, param.Exposure, param.DisplayIcon == null ? "none" : "yes");
            // Seeds the data, so SetOne prompts starting from this tool and SetSeveral from a
            // one-tool list. The counts printed after each call reflect data that only a
            // successful prompt replaces.
            param.PersistentData.Add(new ToolParamType { Tool = Scene.Robot().Tool });
            Console.WriteLine("Set one: {0}, data kept: {1} tool(s)", param.SetOne(), param.PersistentData.Count);
            Console.WriteLine("Set several: {0}, data kept: {1} tool(s)", param.SetSeveral(), param.PersistentData.Count);

            Bitmap[] bitmaps = { KUKARes.KUKA, KUKARes.KUKALogo, KUKARes.Offline_bg, KUKARes.ornament_test };
            string[] names = { "KUKA", "KUKALogo", "Offline_bg", "ornament_test" };
            for (int i = 0; i < bitmaps.Length; i++)
            {
                Console.WriteLine("KUKARes.{0}: {1}x{2}", names[i], bitmaps[i].Width, bitmaps[i].Height);
            }
        }
    }
}
