using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    /// <summary>
    /// I-shaped section whose name takes its width from B2 alone and its height from H1+H2+H3.
    /// </summary>
    class CSysFamilyCreatePole_Ishaped1:CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string value1 = "";
            string value2 = "";
            string value3 = "";
            string value4 = "";
            
            parm_info.GetParmValue("B2", ref value1);
            parm_info.GetParmValue("H1", ref value2);
            parm_info.GetParmValue("H2", ref value3);
            parm_info.GetParmValue("H3", ref value4);
            // B1 and B3 are not read for the name; they are only written to the family below.
            double dblB = Common.Unit.Calc(value1);
            // Example: B2=400, H1=100, H2=500, H3=100 gives "400*700".
            return dblB.ToString() + "*" + Common.Unit.Calc(value2 + "+" + value3 + "+" + value4).ToString();
        }

        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string value1 = "";
            string value2 = "";
            string value3 = "";
            string value4 = "";
            string value5 = "";
            string value6 = "";
            parm_info.GetParmValue("B1", ref value1);
            parm_info.GetParmValue("H1", ref value2);
            parm_info.GetParmValue("B2", ref value3);
            parm_info.GetParmValue("H2", ref value4);
            parm_info.GetParmValue("B3", ref value5);
            parm_info.GetParmValue("H3", ref value6);
            // All six values are copied to family parameters of the same names.
            SetFamilyParmValue(famliyDoc.FamilyManager, "B1", value1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H1", value2);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B2", value3);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H2", value4);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B3", value5);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H3", value6);
            return false;
        }

      
    }
}
