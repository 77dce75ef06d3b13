/*
 * Labels an annular pole type by its two diameters and writes them into the family's lowercase "b"
 * and "d" parameters.
 */
using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    class CSysFamilyCreatePole_Ring:CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string D1 = "";
            string D2 = "";
            parm_info.GetParmValue("D1", ref D1);
            parm_info.GetParmValue("D2", ref D2);
            // The label keeps the raw text along with its own prefixes. For example, D1=500 and
            // D2=300 give "D1=500*D2=300".
            return "D1=" + D1 + "*D2=" + D2;
        }
        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string D1 = "";
            string D2 = "";
            parm_info.GetParmValue("D1", ref D1);
            parm_info.GetParmValue("D2", ref D2);
            // D1 maps to "b" and D2 maps to "d", so the family parameter names differ from the
            // component keys.
            SetFamilyParmValue(famliyDoc.FamilyManager, "b", D1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "d",D2);
            return false;
        }

       
    }
}
