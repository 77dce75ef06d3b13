using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    /// <summary>
    /// Five-tier variant: the name width is B2 alone, and the height sums H1 through H5.
    /// </summary>
    class CSysFamilyCreatePole_Ishaped2:CSysFamilyCreate_Base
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
            
            parm_info.GetParmValue("B2", ref value1);
            parm_info.GetParmValue("H1", ref value2);
            parm_info.GetParmValue("H2", ref value3);
            parm_info.GetParmValue("H3", ref value4);
            parm_info.GetParmValue("H4", ref value5);
            parm_info.GetParmValue("H5", ref value6);
            // Example: B2=400 and H1 to H5 of 100, 150, 300, 150, 100 give "400*800".
            double dblB = Common.Unit.Calc(value1);
            return dblB.ToString() + "*" + Common.Unit.Calc(value2 + "+" + value3 + "+" + value4+"+"+value5+"+"+value6).ToString();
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
            string value8 = "";
            // Reads eight keys, two more than the name uses; B1 and B3 only reach the family.
            parm_info.GetParmValue("B1", ref value1);
            parm_info.GetParmValue("H1", ref value2);
            parm_info.GetParmValue("B2", ref value3);
            parm_info.GetParmValue("H2", ref value4);
            parm_info.GetParmValue("B3", ref value5);
            parm_info.GetParmValue("H3", ref value6);
            parm_info.GetParmValue("H4", ref value7);
            parm_info.GetParmValue("H5", ref value8);
            // Family parameter names match the source keys one-to-one.
            SetFamilyParmValue(famliyDoc.FamilyManager, "B1", value1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H1", value2);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B2", value3);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H2", value4);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B3", value5);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H3", value6);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H4", value7);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H5", value8);
            return false;
        }

      
    }
}
