// Stand-in for Grasshopper, the host that loads the parameters; it is not served. It holds only what
// Tool_Param uses, plus what the host itself does with a parameter: read its registration, and the
// "set one" / "set several" actions that call the prompts and keep the values only on success.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// The outcome of a prompt.
    /// </summary>
    public enum GH_GetterResult
    {
        success,
        cancel
    }

    /// <summary>
    /// Where the host shows a parameter.
    /// </summary>
    public enum GH_Exposure
    {
        primary
    }

    /// <summary>
    /// A parameter whose values can also be set by the user and are kept in PersistentData.
    /// </summary>
    public abstract class GH_PersistentParam<T>
    {
        protected GH_PersistentParam(string name, string nickname, string description, string category, string subcategory)
        {
            Name = name;
            NickName = nickname;
            Description = description;
            Category = category;
            SubCategory = subcategory;
        }

        public string Name { get; }
        public string NickName { get; }
        public string Description { get; }
        /// <summary>
        /// The tab the parameter is registered under.
        /// </summary>
        public string Category { get; }
        /// <summary>
        /// The panel of that tab.
        /// </summary>
        public string SubCategory { get; }

        public abstract Guid ComponentGuid { get; }

        public virtual GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        protected virtual Bitmap Icon
        {
            get { return null; }
        }

        /// <summary>
        /// The icon as the host reads it.
        /// </summary>
        public Bitmap DisplayIcon
        {
            get { return Icon; }
        }

        /// <summary>
        /// The values set by the user.
        /// </summary>
        public List<T> PersistentData { get; } = new List<T>();

        protected abstract GH_GetterResult Prompt_Singular(ref T value);

        protected abstract GH_GetterResult Prompt_Plural(ref List<T> values);

        /// <summary>
        /// The host's "set one" action: on success the prompted value replaces the data.
        /// </summary>
        public GH_GetterResult SetOne()
        {
            T value = PersistentData.Count > 0 ? PersistentData[0] : default(T);
            GH_GetterResult result = Prompt_Singular(ref value);
            if (result == GH_GetterResult.success)
            {
                PersistentData.Clear();
                PersistentData.Add(value);
            }
            return result;
        }

        /// <summary>
        /// The host's "set several" action: on success the prompted values replace the data.
        /// </summary>
        public GH_GetterResult SetSeveral()
        {
            List<T> values = new List<T>(PersistentData);
            GH_GetterResult result = Prompt_Plural(ref values);
            if (result == GH_GetterResult.success)
            {
                PersistentData.Clear();
                PersistentData.AddRange(values);
            }
            return result;
        }
    }
}
