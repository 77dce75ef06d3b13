using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    /// <summary>
    /// Three-arm section: the width sums B1 to B3 and the height sums H1 to H3.
    /// </summary>
    class CSysFamilyCreatePole_Cross:CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string value = "";
            string value1 = "";
            string value2 = "";
            string value3 = "";
            string value4 = "";
            string value5 = "";
            parm_info.GetParmValue("B1", ref value);
            parm_info.GetParmValue("B2", ref value1);
            parm_info.GetParmValue("B3", ref value2);
            parm_info.GetParmValue("H1", ref value3);
            parm_info.GetParmValue("H2", ref value4);
            parm_info.GetParmValue("H3", ref value5);
            // Example: B1=200, B2=300, B3=200 and H1=150, H2=400, H3=150 give "700*700".
            double dB = Common.Unit.Calc(value + "+" + value1 + "+" + value2);
            return dB.ToString() + "*" + Common.Unit.Calc(value3 + "+" + value4 + "+" + value5).ToString();
        }

        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string value = "";
            string value1 = "";
            string value2 = "";
            string value3 = "";
            string value4 = "";
            string value5 = "";
            // The reads are interleaved B/H pairs, but value1 and value2 still hold B2 and B3, and
            // value4 and value5 hold H2 and H3, as in GetTypeName.
            parm_info.GetParmValue("B1", ref value);
            parm_info.GetParmValue("H1", ref value3);
            parm_info.GetParmValue("B2", ref value1);
            parm_info.GetParmValue("H2", ref value4);
            parm_info.GetParmValue("B3", ref value2);
            parm_info.GetParmValue("H3", ref value5);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B1", value);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H1", value3);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B2", value1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H2", value4);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B3", value2);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H3", value5);
            return false;
        }

       
    }
}
