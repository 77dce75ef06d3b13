using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    class CSysFamilyCreatePole_T:CSysFamilyCreate_Base
    {
        /// <summary>
        /// Width is B1+B2+B and height is H1+H2, e.g. B1=200, B2=200, B=300, H1=500, H2=300 gives
        /// "700*800".
        /// </summary>
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string value = "";
            string value1 = "";
            string value2 = "";
            string value3 = "";
            string value4 = "";
            parm_info.GetParmValue("B1", ref value);
            parm_info.GetParmValue("B2", ref value1);
            // B is the third width term here, but it is the first read in DoCreate_SimFamilyType.
            parm_info.GetParmValue("B", ref value2);
            parm_info.GetParmValue("H1", ref value3);
            parm_info.GetParmValue("H2", ref value4);
            double dB = Common.Unit.Calc(value + "+" + value1 + "+" + value2);
            return dB.ToString() + "*" + Common.Unit.Calc(value3 + "+" + value4).ToString();
        }
        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string value = "";
            string value1 = "";
            string value2 = "";
            string value3 = "";
            string value4 = "";
            // The valueN slots hold different keys than in GetTypeName: here value is B, value1 is
            // B1 and value2 is H1.
            parm_info.GetParmValue("B", ref value);
            parm_info.GetParmValue("B1", ref value1);
            parm_info.GetParmValue("H1", ref value2);
            parm_info.GetParmValue("B2", ref value3);
            parm_info.GetParmValue("H2", ref value4);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B", value);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B1", value1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H1", value2);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B2", value3);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H2", value4);
            return false;
        }

       
    }
}
