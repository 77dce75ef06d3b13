using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    /// <summary>
    /// Source keys are lowercase b1 to b3 and h1 to h4, while family parameters are uppercase B1 to
    /// B3 and H1 to H4; both spellings must be kept.
    /// </summary>
    class CSysFamilyCreatePole_F:CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string value1 = "";
            string value2 = "";
            string value3 = "";
            string value4 = "";
            string value5 = "";
            string value6 = "";
            string value7 = "";
            parm_info.GetParmValue("b1", ref value1);
            parm_info.GetParmValue("b2", ref value2);
            parm_info.GetParmValue("b3", ref value3);
            parm_info.GetParmValue("h1", ref value4);
            parm_info.GetParmValue("h2", ref value5);
            parm_info.GetParmValue("h3", ref value6);
            parm_info.GetParmValue("h4", ref value7);
            // Width sums three b terms and height sums four h terms, e.g. b1=200, b2=300, b3=200,
            // h1=100, h2=200, h3=300, h4=100 gives "700*700".
            double dB = Common.Unit.Calc(value1 + "+" + value2 + "+" + value3);
            return dB.ToString() + "*" + Common.Unit.Calc(value4 + "+" + value5 + "+" + value6 + "+" + value7).ToString();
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
            string value7 = "";
            // The valueN numbering here differs from GetTypeName: value2 is h1 and value3 is b2.
            parm_info.GetParmValue("b1", ref value1);
            parm_info.GetParmValue("h1", ref value2);
            parm_info.GetParmValue("b2", ref value3);
            parm_info.GetParmValue("h2", ref value4);
            parm_info.GetParmValue("b3", ref value5);
            parm_info.GetParmValue("h3", ref value6);
            parm_info.GetParmValue("h4", ref value7);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B1", value1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H1", value2);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B2", value3);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H2", value4);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B3", value5);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H3", value6);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H4", value7);
            return false;
        }

      
    }
}
