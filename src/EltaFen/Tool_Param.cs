using System;
using System.Collections.Generic;

using DalveLix.Entity;
using EltaFen.Entity;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace EltaFen
{
    public class Tool_Param : GH_PersistentParam<ToolParamType>
    {
        /// <summary>
        /// Registers under the "Params" subcategory of the "SELLAVIA" tab, with "Tool" as both name
        /// and nickname.
        /// </summary>
        public Tool_Param()
            : base("Tool", "Tool", "Robot tool", "SELLAVIA", "Params")
        {
        }

        /// <summary>
        /// Gets the unique ID for this parameter.
        /// </summary>
        public override Guid ComponentGuid
        {
            // The Guid identifies this parameter in saved files and must never change, or
            // documents that contain it will no longer load it.
            get { return new Guid("{a9986c47-9518-4075-bf20-32efc915e688}"); }
        }

        /// <summary>
        /// Prompting for a single value is not supported.
        /// </summary>
        /// <param name="value"> Value to prompt. </param>
        /// <returns> A value indicating the outcome of the user input. </returns>
        protected override GH_GetterResult Prompt_Singular(ref ToolParamType value)
        {
            // Returning cancel leaves the value untouched, so tools can only arrive through wires
            // or persisted data.
            return GH_GetterResult.cancel;
        }

        /// <summary>
        /// Prompting for multiple values is not supported.
        /// </summary>
        /// <param name="values"> Values to prompt. </param>
        /// <returns> A value indicating the outcome of the user input. </returns>
        protected override GH_GetterResult Prompt_Plural(ref List<ToolParamType> values)
        {
            return GH_GetterResult.cancel;
        }

        /// <summary>
        /// Provides an Icon for the component param.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            // A null icon falls back to the default display.
            get { return null; }
        }

        /// <summary>
        /// Gets the exposure level of this parameter in the Graphical User Interface.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }
    }
}
