/*
 * Checks that the Grasshopper tool parameter registers with fixed names, category, component guid,
 * primary exposure and no icon. It also checks that its set-one and set-several prompts both
 * return cancel while the tool already in its persistent data stays.
 */
using System;
using System.Collections.Generic;
using EltaFen;
using EltaFen.Entity;
using Example;
using Grasshopper.Kernel;
using Xunit;

namespace Tests
{
    public class ToolParamTests
    {
        [Fact]
        public void RegistersAndCancelsBothPromptsKeepingItsData()
        {
            Tool_Param param = new Tool_Param();
            Assert.Equal(new[] { "Tool", "Tool", "Robot tool", "SELLAVIA", "Params" },
                new[] { param.Name, param.NickName, param.Description, param.Category, param.SubCategory });
            Assert.Equal(new Guid("a9986c47-9518-4075-bf20-32efc915e688"), param.ComponentGuid);
            Assert.Equal(GH_Exposure.primary, param.Exposure);
            Assert.Null(param.DisplayIcon);

            ToolParamType tool = new ToolParamType { Tool = Scene.Robot().Tool };
            param.PersistentData.Add(tool);
            // Because both prompts cancel, the list compared below still holds just the one tool
            // added before them.
            Assert.Equal(GH_GetterResult.cancel, param.SetOne());
            Assert.Equal(GH_GetterResult.cancel, param.SetSeveral());
            Assert.Equal(new List<ToolParamType> { tool }, param.PersistentData);
        }
    }
}
