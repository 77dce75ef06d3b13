/*
 * Fills a family type from B, B1, H, H1, H2 and H3. Each value is copied into the family parameter
 * with the same name, and the type is named B*H.
 */
using Autodesk.Revit.DB;
using FenleVio.Common;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    internal class CSysFamilyCreateLiang_bilSymHL : CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;


            string sB = "";
            string sH = "";


            comParmInfo.GetParmValue("B", ref sB);
            comParmInfo.GetParmValue("H", ref sH);

            // With B "350" and H "700" the name part is "350*700". The other four values are not
            // in the name, so they do not make the name unique.
            return sB + "*" + sH;
        }
        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;
            string sB = "";
            string sB1 = "";
            string sH = "";
            string sH1 = "";
            string sH2 = "";
            string sH3 = "";

            comParmInfo.GetParmValue("B", ref sB);
            comParmInfo.GetParmValue("B1", ref sB1);
            comParmInfo.GetParmValue("H", ref sH);
            comParmInfo.GetParmValue("H1", ref sH1);
            comParmInfo.GetParmValue("H2", ref sH2);
            comParmInfo.GetParmValue("H3", ref sH3);

            // Each value goes through Unit.Calc and Unit.mmToFeet inside SetFamilyParmValue, so
            // the text must be something Unit.Calc accepts.
            SetFamilyParmValue(famliyDoc.FamilyManager, "B", sB);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B1", sB1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H", sH);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H1", sH1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H2", sH2);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H3", sH3);

            return false;
        }
    }
}
