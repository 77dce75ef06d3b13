/*
 * Models parametric shapes for a vector-graphic description as text records. Each shape parses its
 * fields with BuildEntInfo or BuildBianInfo, writes them back with BuildDataSetInfo, and resolves
 * them with ReBuildVectorInfo. Points are CPMVectorEntityInfo_Pt objects whose coordinates stay as
 * text, so they may hold parameter names or expressions. Profile shapes hold lists of
 * CPMVectorEntityInfo_Bian edges, filled by BuildJMEntInfo and written by BuildJMDataSetInfo from
 * the base class. One Hashtable of parameter names to values is passed down to every point, edge
 * and radius. Names are replaced with values by
 * CPMVectorEntityInfo_Pt.VectorGraphic_ReSumParmValue, and most steps stop at the first false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using FenleVio.Common;

using Autodesk.Revit.DB;

namespace FenleVio.VectorGraphic
{
    /// <summary>
    /// Shape described by a single center point taken from the whole strQDM field, plus whatever
    /// the base class reads from the other fields.
    /// </summary>
    class CPMVectorEntityInfo_QIU : CPMVectorEntityInfo_SimEnt
    {
        protected CPMVectorEntityInfo_Pt m_PtCenter;
        public CPMVectorEntityInfo_QIU()
            : base()
        {
            m_PtCenter = new CPMVectorEntityInfo_Pt();
            m_EntityType = EntityType.Entity_QIU;
        }

        ~CPMVectorEntityInfo_QIU() { }

        /// <summary>
        /// The whole strQDM must be one "x,y,z" point; a bad point returns false before the base
        /// class sees any field.
        /// </summary>
        public override bool BuildEntInfo(string strQDM, string strZZM, string strGD, string strTGX, string strDTBL)
        {
            if (!m_PtCenter.BuildVectorPt(strQDM))
            {
                return false;
            }
            return base.BuildEntInfo(strQDM, strZZM, strGD, strTGX, strDTBL);
        }
        /// <summary>
        /// The center is written as "x,y,z;" into strQDM, replacing what the caller passed, before
        /// the base class writes the remaining fields.
        /// </summary>
        public override bool BuildDataSetInfo(ref string strHZXX, ref string strQDM, ref string strZZM, ref string strGD, ref string strTGX, ref string strDTBL)
        {
            if (!m_PtCenter.BuildDataSetInfo(ref strQDM))
            {
                return false;
            }
            return base.BuildDataSetInfo(ref strHZXX, ref strQDM, ref strZZM, ref strGD, ref strTGX, ref strDTBL);
        }
        /// <summary>
        /// The base class is resolved first, then the center coordinates; a false from either stops
        /// the rest.
        /// </summary>
        public override bool ReBuildVectorInfo(Hashtable comParmsMap)
        {
            if (!base.ReBuildVectorInfo(comParmsMap))
            {
                return false;
            }
            if (!m_PtCenter.ReBuildVectorInfo(comParmsMap))
            {
                return false;
            }
            return true;

        }

        private CPMVectorEntityInfo_Pt PtCenter { get { return m_PtCenter; } }
    }

    /// <summary>
    /// Edge built from one ';'-separated string: a center, a second point and two radii.
    /// </summary>
    class CPMVectorEntityInfo_YuanHuan : CPMVectorEntityInfo_Bian
    {
        protected CPMVectorEntityInfo_Pt m_PtCenter;
        protected CPMVectorEntityInfo_Pt m_PtVer;
        /// <summary>
        /// Both radii stay as text, so they may be parameter names or expressions until
        /// ReBuildVectorInfo substitutes them.
        /// </summary>
        protected string m_strRadioBig;
        protected string m_strRadioSmall;
        public CPMVectorEntityInfo_YuanHuan()
            : base()
        {
            m_BianType = EntityInfoBianType.Bian_YuanHUan;
            m_PtCenter = new CPMVectorEntityInfo_Pt();
            m_PtVer = new CPMVectorEntityInfo_Pt();
        }

        ~CPMVectorEntityInfo_YuanHuan() { }

        /// <summary>
        /// The split keeps empty parts, so there must be exactly four fields, e.g.
        /// "0,0,0;0,0,H;R1;R2". A trailing ';' makes five fields and returns false. If the second
        /// point fails, the center has already been overwritten.
        /// </summary>
        public override bool BuildBianInfo(string strBianInfo)
        {
            string[] strBianArr = strBianInfo.Split(';');
            if (strBianArr.Length != 4) { return false; }
            if (!m_PtCenter.BuildVectorPt(strBianArr[0])) { return false; }
            if (!m_PtVer.BuildVectorPt(strBianArr[1])) { return false; }
            m_strRadioBig = strBianArr[2];
            m_strRadioSmall = strBianArr[3];
            return true;
        }

        /// <summary>
        /// Each point comes back from Pt.BuildDataSetInfo ending in ';', so the result reads
        /// "cx,cy,cz;vx,vy,vz;big;small;".
        /// </summary>
        public override bool BuildDataSetInfo(ref string strBianInfo)
        {

            string strCenterPt = "";
            if (!m_PtCenter.BuildDataSetInfo(ref strCenterPt))
            {
                return false;
            }
            string strVerPt = "";
            if (!m_PtVer.BuildDataSetInfo(ref strVerPt))
            {
                return false;
            }
            System.Text.StringBuilder temStrBuilder = new System.Text.StringBuilder();
            temStrBuilder.Append(strCenterPt);
            temStrBuilder.Append(strVerPt);
            temStrBuilder.Append(m_strRadioBig);
            temStrBuilder.Append(';');
            temStrBuilder.Append(m_strRadioSmall);
            temStrBuilder.Append(';');
            strBianInfo = temStrBuilder.ToString();
            return true;
        }
        /// <summary>
        /// Points are resolved first, then each radius in text mode; a radius is replaced only when
        /// its substitution returns true. For example, "R1" with the map {R1:"500"} becomes "500".
        /// </summary>
        public override bool ReBuildVectorInfo(Hashtable comParmsMap)
        {
            if (!m_PtCenter.ReBuildVectorInfo(comParmsMap))
            {
                return false;
            }
            if (!m_PtVer.ReBuildVectorInfo(comParmsMap))
            {
                return false;
            }
            string strSumValue = "";
            if (CPMVectorEntityInfo_Pt.VectorGraphic_ReSumParmValue(m_strRadioBig, ref strSumValue, comParmsMap))
            {
                m_strRadioBig = strSumValue;
            }
            else
            {
                return false;
            }
            if (CPMVectorEntityInfo_Pt.VectorGraphic_ReSumParmValue(m_strRadioSmall, ref strSumValue, comParmsMap))
            {
                m_strRadioSmall = strSumValue;
            }
            else
            {
                return false;
            }
            return true;
        }

        private CPMVectorEntityInfo_Pt PtCenter { get { return m_PtCenter; } }
        private CPMVectorEntityInfo_Pt GetPtVer { get { return m_PtVer; } }
        private string RadioBig { get { return m_strRadioBig; } }
        private string RadioSmall { get { return m_strRadioSmall; } }
    }

    /// <summary>
    /// Shape defined by a center, a second point and one radius, all three read from strQDM.
    /// </summary>
    class CPMVectorEntityInfo_YZ : CPMVectorEntityInfo_SimEnt
    {
        protected CPMVectorEntityInfo_Pt m_PtCenter;
        protected CPMVectorEntityInfo_Pt m_PtVer;
        protected string m_Radio;

        public CPMVectorEntityInfo_YZ()
            : base()
        {
            m_PtCenter = new CPMVectorEntityInfo_Pt();
            m_PtVer = new CPMVectorEntityInfo_Pt();
            m_Radio = "";
            m_EntityType = EntityType.Entity_YZ;
        }

        ~CPMVectorEntityInfo_YZ() { }

        public override bool BuildEntInfo(string strQDM, string strZZM, string strGD, string strTGX, string strDTBL)
        {
            string[] strArr = strQDM.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            // Exactly three ';' fields, empty parts such as after the written trailing ';' dropped.
            // Each point field here holds "x,y,z" with no ';' of its own.
            if (strArr.Length != 3) { return false; }
            if (!m_PtCenter.BuildVectorPt(strArr[0])) { return false; }
            if (!m_PtVer.BuildVectorPt(strArr[1])) { return false; }
            m_Radio = strArr[2];
            // The base class receives the same unmodified strQDM after the three fields are taken
            // from it.
            return base.BuildEntInfo(strQDM, strZZM, strGD, strTGX, strDTBL);
        }
        /// <summary>
        /// Writes "cx,cy,cz;vx,vy,vz;r;" into strQDM. With empty parts dropped, this is the
        /// three-field form that BuildEntInfo accepts.
        /// </summary>
        public override bool BuildDataSetInfo(ref string strHZXX, ref string strQDM, ref string strZZM, ref string strGD, ref string strTGX, ref string strDTBL)
        {
            string strCenterPt = "";
            string strVerPt = "";
            if (!m_PtCenter.BuildDataSetInfo(ref strCenterPt))
            {
                return false;
            }
            if (!m_PtVer.BuildDataSetInfo(ref strVerPt))
            {
                return false;
            }
            System.Text.StringBuilder temStrBuilder = new System.Text.StringBuilder();
            temStrBuilder.Append(strCenterPt);
            temStrBuilder.Append(strVerPt);
            temStrBuilder.Append(m_Radio);
            temStrBuilder.Append(';');
            strQDM = temStrBuilder.ToString();

            return base.BuildDataSetInfo(ref strHZXX, ref strQDM, ref strZZM, ref strGD, ref strTGX, ref strDTBL);
        }
        /// <summary>
        /// The order is base class, center, second point, radius. The radius is overwritten only
        /// after its substitution succeeds.
        /// </summary>
        public override bool ReBuildVectorInfo(Hashtable comParmsMap)
        {
            if (!base.ReBuildVectorInfo(comParmsMap))
            {
                return false;
            }
            if (!m_PtCenter.ReBuildVectorInfo(comParmsMap))
            {
                return false;
            }
            if (!m_PtVer.ReBuildVectorInfo(comParmsMap))
            {
                return false;
            }
            string strSumValue = "";
            if (!CPMVectorEntityInfo_Pt.VectorGraphic_ReSumParmValue(m_Radio, ref strSumValue, comParmsMap))
            {
                return false;
            }
            m_Radio = strSumValue;
            return true;
        }

        private CPMVectorEntityInfo_Pt PtCenter { get { return m_PtCenter; } }
        private CPMVectorEntityInfo_Pt PtVer { get { return m_PtVer; } }
        private string Radio { get { return m_Radio; } }
    }

    /// <summary>
    /// Shape defined by one profile, an edge list parsed from strQDM.
    /// </summary>
    class CPMVectorEntityInfo_ZHU : CPMVectorEntityInfo_SimEnt
    {
        protected List<CPMVectorEntityInfo_Bian> m_entityBianArr;
        public CPMVectorEntityInfo_ZHU()
            : base()
        {
            m_entityBianArr = new List<CPMVectorEntityInfo_Bian>();
            m_EntityType = EntityType.Entity_ZHU;
        }
        ~CPMVectorEntityInfo_ZHU() { FreeData(); }

        /// <summary>
        /// The base class result is ignored, so success depends only on BuildJMEntInfo filling
        /// m_entityBianArr from strQDM.
        /// </summary>
        public override bool BuildEntInfo(string strQDM, string strZZM, string strGD, string strTGX, string strDTBL)
        {
            base.BuildEntInfo(strQDM, strZZM, strGD, strTGX, strDTBL);
            return BuildJMEntInfo(strQDM, ref m_entityBianArr);
        }
        /// <summary>
        /// The profile edges are serialized into strQDM before the base class writes its fields.
        /// </summary>
        public override bool BuildDataSetInfo(ref string strHZXX, ref string strQDM, ref string strZZM, ref string strGD, ref string strTGX, ref string strDTBL)
        {
            if (!BuildJMDataSetInfo(m_entityBianArr, ref strQDM))
            {
                return false;
            }
            return base.BuildDataSetInfo(ref strHZXX, ref strQDM, ref strZZM, ref strGD, ref strTGX, ref strDTBL);
        }
        /// <summary>
        /// Each edge is resolved in order; a null entry or a failing edge returns false and leaves
        /// later edges unresolved.
        /// </summary>
        public override bool ReBuildVectorInfo(Hashtable comParmsMap)
        {
            if (!base.ReBuildVectorInfo(comParmsMap))
            {
                return false;
            }
            for (int i = 0; i < m_entityBianArr.Count; i++)
            {
                CPMVectorEntityInfo_Bian pEntityBian = m_entityBianArr[i];
                if (pEntityBian == null) { return false; }
                if (!pEntityBian.ReBuildVectorInfo(comParmsMap))
                {
                    return false;
                }
            }
            return true;
        }
        public List<CPMVectorEntityInfo_Bian> BianArr { get { return m_entityBianArr; } }
        /// <summary>
        /// Empties the edge list; the finalizer also calls this.
        /// </summary>
        protected void FreeData()
        {
            m_entityBianArr.Clear();
        }
    }

    /// <summary>
    /// Shape made of a profile edge list from strQDM plus a begin point read from strZZM.
    /// </summary>
    class CPMVectorEntityInfo_ZUI : CPMVectorEntityInfo_SimEnt
    {
        protected CPMVectorEntityInfo_Pt m_beginPt;
        protected List<CPMVectorEntityInfo_Bian> m_entityBianArr;
        public CPMVectorEntityInfo_ZUI()
            : base()
        {
            m_beginPt = new CPMVectorEntityInfo_Pt();
            m_entityBianArr = new List<CPMVectorEntityInfo_Bian>();
            m_EntityType = EntityType.Entity_ZUI;
        }
        ~CPMVectorEntityInfo_ZUI() { FreeData(); }

        /// <summary>
        /// The base class result is ignored. The edges are parsed first, so if the strZZM point
        /// then fails, m_entityBianArr stays filled.
        /// </summary>
        public override bool BuildEntInfo(string strQDM, string strZZM, string strGD, string strTGX, string strDTBL)
        {
            base.BuildEntInfo(strQDM, strZZM, strGD, strTGX, strDTBL);
            if (!BuildJMEntInfo(strQDM, ref m_entityBianArr))
            {
                return false;
            }
            return m_beginPt.BuildVectorPt(strZZM);
        }
        /// <summary>
        /// The begin point overwrites strZZM as "x,y,z;"; its result is not checked.
        /// </summary>
        public override bool BuildDataSetInfo(ref string strHZXX, ref string strQDM, ref string strZZM, ref string strGD, ref string strTGX, ref string strDTBL)
        {
            if (!BuildJMDataSetInfo(m_entityBianArr, ref strQDM))
            {
                return false;
            }
            m_beginPt.BuildDataSetInfo(ref strZZM);
            return base.BuildDataSetInfo(ref strHZXX, ref strQDM, ref strZZM, ref strGD, ref strTGX, ref strDTBL);
        }
        public override bool ReBuildVectorInfo(Hashtable comParmsMap)
        {
            if (!base.ReBuildVectorInfo(comParmsMap))
            {
                return false;
            }
            for (int i = 0; i < m_entityBianArr.Count; i++)
            {
                CPMVectorEntityInfo_Bian pEntityBian = m_entityBianArr[i];
                if (pEntityBian == null) { return false; }
                if (!pEntityBian.ReBuildVectorInfo(comParmsMap))
                {
                    return false;
                }
            }
            // The begin point is resolved after all edges, and its result is not checked.
            m_beginPt.ReBuildVectorInfo(comParmsMap);
            return true;
        }

        public List<CPMVectorEntityInfo_Bian> BianArr { get { return m_entityBianArr; } }
        public CPMVectorEntityInfo_Pt BeginPt { get { return m_beginPt; } }

        protected void FreeData()
        {
            m_entityBianArr.Clear();
        }
    }

    /// <summary>
    /// Shape made of two edge lists: the start profile comes from strQDM and the end profile from
    /// strZZM.
    /// </summary>
    class CPMVectorEntityInfo_TAI : CPMVectorEntityInfo_SimEnt
    {
        protected List<CPMVectorEntityInfo_Bian> m_entityStartBianArr;
        protected List<CPMVectorEntityInfo_Bian> m_entityEndBianArr;
        public CPMVectorEntityInfo_TAI()
            : base()
        {
            m_entityStartBianArr = new List<CPMVectorEntityInfo_Bian>();
            m_entityEndBianArr = new List<CPMVectorEntityInfo_Bian>();
            m_EntityType = EntityType.Entity_TAI;
        }

        ~CPMVectorEntityInfo_TAI() { }

        /// <summary>
        /// The base class result is ignored. The start list is parsed first, so a failure there
        /// returns false before the end list is touched.
        /// </summary>
        public override bool BuildEntInfo(string strQDM, string strZZM, string strGD, string strTGX, string strDTBL)
        {
            base.BuildEntInfo(strQDM, strZZM, strGD, strTGX, strDTBL);
            if (!BuildJMEntInfo(strQDM, ref m_entityStartBianArr))
            {
                return false;
            }
            return BuildJMEntInfo(strZZM, ref m_entityEndBianArr);
        }
        /// <summary>
        /// The start list is written into strQDM and the end list into strZZM, mirroring how
        /// BuildEntInfo reads them.
        /// </summary>
        public override bool BuildDataSetInfo(ref string strHZXX, ref string strQDM, ref string strZZM, ref string strGD, ref string strTGX, ref string strDTBL)
        {
            if (!BuildJMDataSetInfo(m_entityStartBianArr, ref strQDM))
            {
                return false;
            }
            if (!BuildJMDataSetInfo(m_entityEndBianArr, ref strZZM))
            {
                return false;
            }
            return base.BuildDataSetInfo(ref strHZXX, ref strQDM, ref strZZM, ref strGD, ref strTGX, ref strDTBL);
        }
        /// <summary>
        /// The whole start list is resolved before the end list; the first null or failing edge
        /// returns false.
        /// </summary>
        public override bool ReBuildVectorInfo(Hashtable comParmsMap)
        {
            if (!base.ReBuildVectorInfo(comParmsMap)) 
            {
                return false; 
            }
            for (int i = 0; i < m_entityStartBianArr.Count; i++) 
            {
                CPMVectorEntityInfo_Bian pEntityBian = m_entityStartBianArr[i];
                if (pEntityBian == null) { return false; }
                if (!pEntityBian.ReBuildVectorInfo(comParmsMap)) 
                { 
                    return false; 
                }
            }
            for (int i = 0; i < m_entityEndBianArr.Count; i++) 
            {
                CPMVectorEntityInfo_Bian pEntityBian = m_entityEndBianArr[i];
                if (pEntityBian == null) { return false; }
                if (!pEntityBian.ReBuildVectorInfo(comParmsMap)) 
                { 
                    return false; 
                }
            }
            return true;
        }

        public List<CPMVectorEntityInfo_Bian> StartBianArr { get { return m_entityStartBianArr; } }
        public List<CPMVectorEntityInfo_Bian> EndBianArr { get { return m_entityEndBianArr; } }
        /// <summary>
        /// Public here; this class's finalizer does not call it.
        /// </summary>
        public void FreeData()
        {
            m_entityStartBianArr.Clear();
            m_entityEndBianArr.Clear();
        }
    }

    /// <summary>
    /// Same two-profile layout and call flow as CPMVectorEntityInfo_TAI, with its own EntityType
    /// value; its finalizer clears both lists.
    /// </summary>
    class CPMVectorEntityInfo_SpecTAI : CPMVectorEntityInfo_SimEnt
    {
        protected List<CPMVectorEntityInfo_Bian> m_entityStartBianArr;
        protected List<CPMVectorEntityInfo_Bian> m_entityEndBianArr;
        public CPMVectorEntityInfo_SpecTAI()
            : base()
        {
            m_entityStartBianArr = new List<CPMVectorEntityInfo_Bian>();
            m_entityEndBianArr = new List<CPMVectorEntityInfo_Bian>();
            m_EntityType = EntityType.Entity_SpecTAI;
        }

        ~CPMVectorEntityInfo_SpecTAI() { FreeData(); }
        /// <summary>
        /// The base class result is ignored; the start profile comes from strQDM and the end
        /// profile from strZZM.
        /// </summary>
        public override bool BuildEntInfo(string strQDM, string strZZM, string strGD, string strTGX, string strDTBL)
        {
            base.BuildEntInfo(strQDM, strZZM, strGD, strTGX, strDTBL);
            if (!BuildJMEntInfo(strQDM, ref m_entityStartBianArr))
            {
                return false;
            }
            return BuildJMEntInfo(strZZM, ref m_entityEndBianArr);
        }
        /// <summary>
        /// The start profile is written to strQDM and the end profile to strZZM before the base
        /// class fields.
        /// </summary>
        public override bool BuildDataSetInfo(ref string strHZXX, ref string strQDM, ref string strZZM, ref string strGD, ref string strTGX, ref string strDTBL)
        {
            if (!BuildJMDataSetInfo(m_entityStartBianArr, ref strQDM))
            {
                return false;
            }
            if (!BuildJMDataSetInfo(m_entityEndBianArr, ref strZZM))
            {
                return false;
            }
            return base.BuildDataSetInfo(ref strHZXX, ref strQDM, ref strZZM, ref strGD, ref strTGX, ref strDTBL);
        }
        /// <summary>
        /// Start edges are resolved, then end edges; a null or failing edge stops with false.
        /// </summary>
        public override bool ReBuildVectorInfo(Hashtable comParmsMap)
        {
            if (!base.ReBuildVectorInfo(comParmsMap))
            {
                return false;
            }

            for (int i = 0; i < m_entityStartBianArr.Count; i++)
            {
                CPMVectorEntityInfo_Bian pEntityBian = m_entityStartBianArr[i];
                if (pEntityBian == null) { return false; }
                if (!pEntityBian.ReBuildVectorInfo(comParmsMap))
                {
                    return false;
                }
            }
            for (int i = 0; i < m_entityEndBianArr.Count; i++)
            {
                CPMVectorEntityInfo_Bian pEntityBian = m_entityEndBianArr[i];
                if (pEntityBian == null) { return false; }
                if (!pEntityBian.ReBuildVectorInfo(comParmsMap))
                {
                    return false;
                }
            }
            return true;
        }
        public List<CPMVectorEntityInfo_Bian> StartBianArr { get { return m_entityStartBianArr; } }
        public List<CPMVectorEntityInfo_Bian> EndBianArr { get { return m_entityEndBianArr; } }

        protected void FreeData()
        {
            m_entityStartBianArr.Clear();
            m_entityEndBianArr.Clear();
        }
    }




    /// <summary>
    /// Edge made of a vertex list with one bulge value per vertex.
    /// </summary>
    class CPMVectorEntityInfo_XHNBian : CPMVectorEntityInfo_Bian
    {
        /// <summary>
        /// m_BianPtArr and m_BianBugleArr are parallel: the bulge at index i belongs to vertex i,
        /// and both grow together in BuildBianInfo.
        /// </summary>
        protected List<CPMVectorEntityInfo_Pt> m_BianPtArr;
        protected List<double> m_BianBugleArr;
        public CPMVectorEntityInfo_XHNBian()
            : base()
        {
            m_BianPtArr = new List<CPMVectorEntityInfo_Pt>();
            m_BianBugleArr = new List<double>();
            m_BianType = EntityInfoBianType.Bian_XHN;
        }

        ~CPMVectorEntityInfo_XHNBian() { FreeData(); }

        /// <summary>
        /// Clears the lists first, so a new parse replaces the old vertices. Each non-empty ';'
        /// field must be "x,y,z,bulge": "0,0,0,0;100,0,0,0.5;" gives two vertices with bulges 0 and
        /// 0.5. A field with another count returns false, and the vertices before it stay.
        /// </summary>
        public override bool BuildBianInfo(string strBianInfo)
        {
            FreeData();
            string[] strBianArr = strBianInfo.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string str in strBianArr)
            {
                string[] strPointArr = str.Split(',');
                if (strPointArr.Length != 4) { return false; }
                CPMVectorEntityInfo_Pt pPt = new CPMVectorEntityInfo_Pt();
                pPt.PtX = strPointArr[0];
                pPt.PtY = strPointArr[1];
                pPt.PtZ = strPointArr[2];
                double bulge = 0.0;
                // An unparsable bulge becomes 0.0, because TryParse sets its out value to zero on
                // failure; the vertex is still added.
                double.TryParse(strPointArr[3], out bulge);
                m_BianPtArr.Add(pPt);
                m_BianBugleArr.Add(bulge);
            }
            return true;
        }
        /// <summary>
        /// Writes each vertex as "x,y,z,bulge;", with the bulge formatted by Unit.DoubleToString
        /// with argument 3. An empty list gives "". A null vertex returns false and leaves
        /// strBianInfo unchanged.
        /// </summary>
        public override bool BuildDataSetInfo(ref string strBianInfo)
        {
            System.Text.StringBuilder temStrBuilder = new System.Text.StringBuilder();
            for (int i = 0; i < m_BianPtArr.Count; i++)
            {
                CPMVectorEntityInfo_Pt pPoint = m_BianPtArr[i];
                if (pPoint == null) return false;
                string strBulge = Unit.DoubleToString(m_BianBugleArr[i], 3);
                temStrBuilder.Append(pPoint.PtX);
                temStrBuilder.Append(',');
                temStrBuilder.Append(pPoint.PtY);
                temStrBuilder.Append(',');
                temStrBuilder.Append(pPoint.PtZ);
                temStrBuilder.Append(',');
                temStrBuilder.Append(strBulge);
                temStrBuilder.Append(';');
            }
            strBianInfo = temStrBuilder.ToString();
            return true;
        }

        /// <summary>
        /// Only the coordinates go through parameter substitution; the bulges are already numbers
        /// and stay as they are.
        /// </summary>
        public override bool ReBuildVectorInfo(Hashtable comParmsMap)
        {
            for (int i = 0; i < m_BianPtArr.Count; i++)
            {
                if (!m_BianPtArr[i].ReBuildVectorInfo(comParmsMap))
                {
                    return false;
                }
            }
            return true;
        }
        protected void FreeData()
        {
            m_BianPtArr.Clear();
            m_BianBugleArr.Clear();
        }

        public List<CPMVectorEntityInfo_Pt> BianPtArr { get { return m_BianPtArr; } }
        public List<double> BianBugleArr { get { return m_BianBugleArr; } }

    }



    /// <summary>
    /// Point whose three coordinates are kept as strings, so each may be a literal, a parameter
    /// name or an expression.
    /// </summary>
    class CPMVectorEntityInfo_Pt
    {
        protected string m_strX;
        protected string m_strY;
        protected string m_strZ;
        public CPMVectorEntityInfo_Pt() { }

        ~CPMVectorEntityInfo_Pt() { }

        /// <summary>
        /// "" maps to "". A key found in the map returns its value, which must be a string or null
        /// for the cast. Any other name comes back unchanged, so literals such as "100" pass
        /// through.
        /// </summary>
        public static string VectorGraphic_GetVectorParmValue(string strParmName, Hashtable pComParmProps)
        {
            if (strParmName == "") { return ""; }
            if (pComParmProps.Contains(strParmName))
            {
                return (string)pComParmProps[strParmName];
            }
            return strParmName;
        }

        /// <summary>
        /// Scans strParm into names and single-character operators, replacing each name through
        /// VectorGraphic_GetVectorParmValue and keeping the operators in place. With {W:"600",
        /// H:"300"}, "W/2+H" becomes "600/2+300". A character outside the name set splits a token,
        /// so "1.5" is rebuilt as "1", ".", "5".
        /// </summary>
        public static bool VectorGraphic_ReSumParmValue(string strParm, ref string strParmValue, Hashtable pComParmProps, bool bNoCal = true)
        {
            string strRemain = strParm;
            System.Text.StringBuilder temStrBuilder = new System.Text.StringBuilder();
            while (true)
            {
                if (strRemain.Length == 0) { break; }
                string strName = "";
                string strOper = "";
                bool bEnd = false;
                int i = 0;
                while (true)
                {
                    // Letters, digits, '_', '<' and '>' all count as name characters, so '<' and
                    // '>' never act as operators.
                    char c = strRemain[i];
                    if ('a' <= c && 'z' >= c ||
                        'A' <= c && 'Z' >= c ||
                        '0' <= c && '9' >= c ||
                        '_' == c || '<' == c || '>' == c)
                    {
                        // When a name runs to the last character, the whole remainder is the name
                        // and no operator follows it.
                        if (i < strRemain.Length - 1)
                        {
                            i++;
                            continue;
                        }
                        else
                        {
                            strName = strRemain;
                            bEnd = true;
                            strRemain = "";
                            break;
                        }
                    }
                    else
                    {
                        // The name is the text before the operator and may be empty, as with a
                        // leading '-' or two operators in a row, which then adds only the
                        // operator.
                        strOper = c.ToString();
                        strName = strRemain.Remove(i);
                        strRemain = strRemain.Remove(0, i + 1);
                        break;
                    }
                }
                string strValue = CPMVectorEntityInfo_Pt.VectorGraphic_GetVectorParmValue(strName, pComParmProps);
                temStrBuilder.Append(strValue);
                // A closing name has no operator, so for "...+H" only the value of H is appended.
                if (!bEnd) { temStrBuilder.Append(strOper); }
            }
            // By default (bNoCal true) the substituted text is returned unchanged. With false,
            // DataTable.Compute evaluates it as an expression. If the input is empty, strParmValue
            // keeps the caller's value. The result is true on every completed call.
            if (bNoCal && temStrBuilder.Length > 0)
            {
                strParmValue = temStrBuilder.ToString();
            }
            else if (temStrBuilder.Length > 0)
            {
                DataTable t = new DataTable();
                strParmValue = t.Compute(temStrBuilder.ToString(), null).ToString();
            }
            return true;
        }
        /// <summary>
        /// Splits on ',' with Unit.SplitString and needs exactly three parts. The ';' is removed
        /// from z, so "x,y,z;" from BuildDataSetInfo is accepted. On failure the old coordinates
        /// stay.
        /// </summary>
        public bool BuildVectorPt(string strPointInfo)
        {
            List<string> strArr = Unit.SplitString(strPointInfo, ',');
            if (strArr.Count != 3) { return false; }
            m_strX = strArr[0];
            m_strY = strArr[1];
            m_strZ = strArr[2];
            m_strZ = m_strZ.Replace(";", "");
            return true;
        }
        /// <summary>
        /// The trailing ';' separates this point from the next field when shapes concatenate
        /// several points.
        /// </summary>
        public bool BuildDataSetInfo(ref string strPointInfo)
        {
            strPointInfo = m_strX;
            strPointInfo += ',';
            strPointInfo += m_strY;
            strPointInfo += ',';
            strPointInfo += m_strZ;
            strPointInfo += ';';
            return true;
        }
        public string PtX { get { return m_strX; } set { m_strX = value; } }
        public string PtY { get { return m_strY; } set { m_strY = value; } }
        public string PtZ { get { return m_strZ; } set { m_strZ = value; } }


        /// <summary>
        /// Each coordinate is substituted in text mode (bNoCal defaults to true), so expressions
        /// are rewritten but not evaluated; the method returns true once all three calls complete.
        /// </summary>
        public virtual bool ReBuildVectorInfo(Hashtable comParmsMap)
        {
            string strTempSum = "";
            if (VectorGraphic_ReSumParmValue(m_strX, ref strTempSum, comParmsMap))
            {
                m_strX = strTempSum;
            }
            if (VectorGraphic_ReSumParmValue(m_strY, ref strTempSum, comParmsMap))
            {
                m_strY = strTempSum;
            }
            if (VectorGraphic_ReSumParmValue(m_strZ, ref strTempSum, comParmsMap))
            {
                m_strZ = strTempSum;
            }
            return true;
        }
    }
}
