/*
 * Turns a family's component list into Revit family types. DoCreateFmailyType goes through the
 * components and builds each name from ComName plus the subclass's GetTypeName, then
 * ReplaceSpecName replaces certain characters with underscores. It creates a type only when no
 * type of that name exists. The subclass's DoCreate_SimFamilyType then writes its dimensions
 * through SetFamilyParmValue.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using FenleVio.Common;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    internal class CSysFamilyCreate_Base
    {
        enum SysJmType
        {
            ePole_Rect=20101,

        };
        public virtual string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            return "";
        }
        /// <summary>
        /// Replaces each of thirteen characters with an underscore. '*' and '+' are kept, so
        /// "KZ1_500*500" is unchanged, while "A:B&lt;1&gt;" becomes "A_B_1_".
        /// </summary>
        protected string ReplaceSpecName(string sTypeName)
        {
            sTypeName = sTypeName.Replace("\\", "_");
            sTypeName = sTypeName.Replace(":", "_");
            sTypeName = sTypeName.Replace("{", "_");
            sTypeName = sTypeName.Replace("}", "_");
            sTypeName = sTypeName.Replace("[", "_");
            sTypeName = sTypeName.Replace("]", "_");
            sTypeName = sTypeName.Replace("|", "_");
            sTypeName = sTypeName.Replace(";", "_");
            sTypeName = sTypeName.Replace("<", "_");
            sTypeName = sTypeName.Replace(">", "_");
            sTypeName = sTypeName.Replace("?", "_");
            sTypeName = sTypeName.Replace("`", "_");
            sTypeName = sTypeName.Replace("~", "_");

            return sTypeName;
        }
        public virtual bool DoCreateFmailyType(Document famliyDoc, CSimBimFamily simBimFamily)
        {
            List<CBimComponentInfo> ComponentInfoList = simBimFamily.ComponentInfoList;
            for (int i = 0; i < ComponentInfoList.Count; i++)
            {
                CBimComponentInfo bimComponetInfo = ComponentInfoList[i];
                string sTypeName = bimComponetInfo.ComName + "_" + GetTypeName(bimComponetInfo);
                sTypeName = ReplaceSpecName(sTypeName);
                // The component is given its type name even when that type already exists and the
                // creation below is skipped.
                bimComponetInfo.SetFamilyType(sTypeName);


                FamilyManager familyManager = famliyDoc.FamilyManager;
                FamilyType familyType = null;
                if (SearchFamilyType(familyManager, sTypeName, ref familyType))
                {
                    continue;
                }
                // NewType makes the new type current, so the parameter values set next apply to
                // it. A type that already existed keeps its values unchanged.
                familyType = famliyDoc.FamilyManager.NewType(sTypeName);

                //给类型添加信息
                DoCreate_SimFamilyType(famliyDoc, bimComponetInfo);
            }
            return true;
        }
        /// <summary>
        /// The default writes nothing, and DoCreateFmailyType does not read the return value.
        /// </summary>
        protected virtual bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            return false;
        }

        protected bool SearchFamilyType(FamilyManager familyManager, string sTypeName, ref FamilyType familyType)
        {
            FamilyTypeSet familyTypeSet = familyManager.Types;
            foreach (FamilyType item in familyTypeSet)
            {
                // The names must match exactly, including case.
                if (sTypeName == item.Name)
                {
                    familyType = item;
                    return true;
                }
            }
            familyType = null;
            return false;
        }
        protected bool SetFamilyParmValue(FamilyManager familyManager, string sName, string sValue)
        {
            FamilyParameter familyParm = familyManager.get_Parameter(sName);
            if (familyParm == null)
            {
                return false;
            }
            // The text passes through Unit.Calc and then Unit.mmToFeet before Set. A missing
            // parameter returns false and changes nothing.
            familyManager.Set(familyParm, Unit.mmToFeet(Unit.Calc(sValue)));
            return true;
        }
    }
}
