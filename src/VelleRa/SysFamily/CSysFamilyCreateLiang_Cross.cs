/*
 * Fills a family type from three width values B1–B3 and three height values H1–H3. Each value is
 * copied into the family parameter with the same name, while the type name is built from B and H
 * alone.
 */
using Autodesk.Revit.DB;
using FenleVio.Common;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    internal class CSysFamilyCreateLiang_Cross : CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;


            string sB = "";
            string sH = "";


            comParmInfo.GetParmValue("B", ref sB);
            comParmInfo.GetParmValue("H", ref sH);

            // With B "300" and H "700" the name part is "300*700"; B and H are not written into
            // the family here.
            return sB + "*" + sH;
        }
        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;
            string sB1 = "";
            string sB2 = "";
            string sB3 = "";
            string sH1 = "";
            string sH2 = "";
            string sH3 = "";

            comParmInfo.GetParmValue("B1", ref sB1);
            comParmInfo.GetParmValue("B2", ref sB2);
            comParmInfo.GetParmValue("B3", ref sB3);
            comParmInfo.GetParmValue("H1", ref sH1);
            comParmInfo.GetParmValue("H2", ref sH2);
            comParmInfo.GetParmValue("H3", ref sH3);

            // Each call returns false and sets nothing when the family has no parameter with that
            // name, and the result is not checked, so a missing parameter is passed over without
            // notice.
            SetFamilyParmValue(famliyDoc.FamilyManager, "B1", sB1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B2", sB2);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B3", sB3);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H1", sH1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H2", sH2);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H3", sH3);


            return false;
        }
    }
}
