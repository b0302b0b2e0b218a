using System.Collections.Generic;

namespace EPCommon.Model.Scripts
{
    /// <summary>
    /// A recipe's model as the EPD service sends it in XML: its regions and formulas, in the order
    /// of a reading's RegionData and TrendData.
    /// </summary>
    public class ScriptModelDefine
    {
        public string Name { get; set; }
        public List<ScriptItemDefine> Regions { get; set; } = new List<ScriptItemDefine>();
        public List<ScriptItemDefine> Formulas { get; set; } = new List<ScriptItemDefine>();
    }

    public class ScriptItemDefine
    {
        public string Name { get; set; }
    }
}
