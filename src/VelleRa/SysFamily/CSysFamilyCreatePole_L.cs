using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    class CSysFamilyCreatePole_L:CSysFamilyCreate_Base
    {
        /// <summary>
        /// Name is total width (B1+B2) by total height (H1+H2), both summed by Calc, e.g. B1=300,
        /// B2=200, H1=400, H2=250 gives "500*650".
        /// </summary>
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string value = "";
            string value1 = "";
            string value2 = "";
            string value3 = "";
            parm_info.GetParmValue("B1", ref value);
            parm_info.GetParmValue("H1", ref value1);
            parm_info.GetParmValue("B2", ref value2);
            parm_info.GetParmValue("H2", ref value3);
            // The sum is a double, so ToString follows the current culture's number format.
            double dblB = Common.Unit.Calc(value + "+" + value2);
            return dblB.ToString() + "*" + Common.Unit.Calc(value1 + "+" + value3).ToString();
        }

        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string value = "";
            string value1 = "";
            string value2 = "";
            string value3 = "";
            parm_info.GetParmValue("B1", ref value);
            parm_info.GetParmValue("H1", ref value1);
            parm_info.GetParmValue("B2", ref value2);
            parm_info.GetParmValue("H2", ref value3);
            // value through value3 hold B1, H1, B2 and H2 in that order, matching the reads above.
            SetFamilyParmValue(famliyDoc.FamilyManager, "B1", value);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H1", value1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B2", value2);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H2", value3);
            return false;
        }

       
    }
}
