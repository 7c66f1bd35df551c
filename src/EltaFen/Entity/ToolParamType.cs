using DalveLix.Entity;

namespace EltaFen.Entity
{
    /// <summary>
    /// The data a Tool_Param carries: one tool.
    /// </summary>
    public class ToolParamType
    {
        public Tool Tool { get; set; }
    }
}
