/*
 * Loads building data from a SQLite file through one shared instance. SetDataBasePath connects
 * through CBimConnectOpr and then fills the floor list. InitAllComponentInfo then builds a
 * CBimComTypeInfo, with its components, for each requested component type found in the file. The
 * floor and type lists live on the instance and are read by lookups that return the first match by
 * id or name. Components call back into Instance() to resolve floor heights and vector info, so
 * the database must be connected and the floors loaded before components are built or their values
 * traced.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using FenleVio.Data;
using FenleVio.Data.BimEntity;
using FenleVio.VectorGraphic;

namespace FenleVio
{
    class CBIMDataInterface
    {
        protected List<CBimFloorInfo> m_BimFloorInfoArr;
        /// <summary>
        /// Shared instance handed out by Instance().
        /// </summary>
        protected static CBIMDataInterface m_Instance;
        protected CBimGjVectorInfo m_BimGjVectorInfo;
        protected CBimConnectOpr m_ConnectOpr;

        private List<CBimComTypeInfo> m_CBimComTypeInfoArr;

        protected CBIMDataInterface()
        {
            m_ConnectOpr = new CBimConnectOpr();
            m_BimFloorInfoArr = new List<CBimFloorInfo>();
            m_BimGjVectorInfo = new CBimGjVectorInfo();
            m_CBimComTypeInfoArr = new List<CBimComTypeInfo>();
        }

        /// <summary>
        /// Creates the instance on the first call and returns that same one until Release clears
        /// it; the next call then starts with empty floor and type lists and a new, unconnected
        /// CBimConnectOpr.
        /// </summary>
        public static CBIMDataInterface Instance()
        {
            if (null == m_Instance)
            {
                m_Instance = new CBIMDataInterface();
            }
            return m_Instance;
        }

        /// <summary>
        /// Only drops the reference; the open connection is not closed here, so call CloseDb first
        /// if it should end.
        /// </summary>
        public static void Release()
        {
            m_Instance = null;
        }

        public CBimConnectOpr ConnectOpr
        {
            get { return m_ConnectOpr; }
        }

        public void CloseDb()
        {
            if (null != m_ConnectOpr)
            {
                m_ConnectOpr.CloseDb();
            }
        }

        /// <summary>
        /// bOpen is passed on to ConnectDb, where true opens the file and false creates it first;
        /// floors are loaded only after the connection succeeds, and the result is false if either
        /// step fails.
        /// </summary>
        public bool SetDataBasePath(bool bOpen , string sDataPath)
        {
            if (!m_ConnectOpr.ConnectDb(bOpen , sDataPath))
            {
                return false;
            }
            //初始化楼层信息
            return InitFloorInfo();
        }
        protected bool InitFloorInfo()
        {
            CSQLTableCtrl sqlTableCtrl = null;  
            if (!m_ConnectOpr.GetSQLTableCtrl(CBimFloorTableInfo.sql_AllInfo, ref sqlTableCtrl))
            {
                return false;
            }

            // Runs the floor query; floors are added in the order the query returns them.
            sqlTableCtrl.UpdateRecord();

            while (sqlTableCtrl.TableNextRow())
            {
                {
                    int iFloorID = 0;
                    double dLdmbg = 0;
                    double dCg = 0;
                    string sCg = "";
                    String sLcmc = "";

                    sqlTableCtrl.GetAsInteger(CBimFloorTableInfo.field_id, ref iFloorID);
                    sqlTableCtrl.GetAsFloat(CBimFloorTableInfo.field_ldmbg, ref dLdmbg);
                    sqlTableCtrl.GetAsString(CBimFloorTableInfo.field_lcmc, ref sLcmc);
                    sqlTableCtrl.GetAsString(CBimFloorTableInfo.field_cg, ref sCg);

                    // CG is stored as text; when it does not parse, TryParse leaves dCg at 0, so
                    // that floor reports a height of 0.
                    double.TryParse(sCg, out dCg);

                    CBimFloorInfo bimFloorInfo = new CBimFloorInfo(iFloorID);

                    bimFloorInfo.Ldmbg = dLdmbg;
                    bimFloorInfo.LCMC = sLcmc;
                    bimFloorInfo.CG = dCg;
                    
                    m_BimFloorInfoArr.Add(bimFloorInfo);
                }
            }
            sqlTableCtrl.Dispose();

            return true;           
        }

        /// <summary>
        /// Scans every component type present in the file and builds only those listed in
        /// comtypeArr. For example, with comtypeArr {300} and rows 100, 300, 300, two entries for
        /// 300 are added and GetBimComType returns the first. Returns false only when no query
        /// object could be made; the result of each type's own load is not checked.
        /// </summary>
        public bool InitAllComponentInfo(List<int> comtypeArr)
        {
            //暂时先只解析界面上的构件
            CSQLTableCtrl sqlTableCtrl = null;
            Instance().ConnectOpr.GetSQLTableCtrl(CBimComponentTableInfo.sql_AllComTypeInfo, ref sqlTableCtrl);
            if (null == sqlTableCtrl)
            {
                return false;
            }
            sqlTableCtrl.UpdateRecord();
            while (sqlTableCtrl.TableNextRow() )
            {
                int iComType = 0;
                // Column 0 of the query result is taken as the type number.
                sqlTableCtrl.GetAsInteger(0, ref iComType);
                if (-1 != comtypeArr.IndexOf(iComType))
                {
                    CBimComTypeInfo bimComType = new CBimComTypeInfo(iComType);
                    bimComType.InitComTypeInfo(m_ConnectOpr);
                    m_CBimComTypeInfoArr.Add(bimComType);
                }   
            }
            sqlTableCtrl.Dispose();
            return true;
        }

        public CBimComTypeInfo GetBimComType(int iComType)
        {
            for (int i = 0; i < m_CBimComTypeInfoArr.Count; i++)
            {
                if (iComType == m_CBimComTypeInfoArr[i].ComType)
                {
                    return m_CBimComTypeInfoArr[i];
                }
            }
            return null;
        }

        public List<CBimComTypeInfo> ComTypeInfoArr
        {
            get { return m_CBimComTypeInfoArr; }
        }

        public List<CBimFloorInfo> FloorInfoArr
        {
            get { return m_BimFloorInfoArr; }
        }

        /// <summary>
        /// Exact, case-sensitive match on the floor name; returns 0 when no floor matches, which
        /// cannot be told apart from a floor whose height is 0.
        /// </summary>
        public double GetFloorCG( string sLcmc)
        {
            foreach (CBimFloorInfo bimFloorInfo in m_BimFloorInfoArr)
            {
                if (sLcmc == bimFloorInfo.LCMC)
                {
                    return bimFloorInfo.CG; 
                }
            }
            return 0;
        }

        /// <summary>
        /// Same lookup by floor id, also returning 0 when no floor has that id.
        /// </summary>
        public double GetFloorCG(int iFloorID)
        {
            foreach (CBimFloorInfo bimFloorInfo in m_BimFloorInfoArr)
            {
                if (iFloorID == bimFloorInfo.FloorID)
                {
                    return bimFloorInfo.CG;
                }
            }
            return 0;
        }

        public CBimFloorInfo GetFloorInfo(int iFloorID)
        {
            foreach (CBimFloorInfo bimFloorInfo in m_BimFloorInfoArr)
            {
                if (iFloorID == bimFloorInfo.FloorID)
                {
                    return bimFloorInfo;
                }
            }
            return null;
        }

        //获取指定矢量Id的信息
        public CBimGjVectorInfo.CBimSimGjVectorInfo GetVectorInfo(String sVectorId)
        {
            if (null == m_BimGjVectorInfo)
            {
                return null;
            }
            return m_BimGjVectorInfo.GetVectorInfo(sVectorId);
        }

        public bool SetVectorInfo(String sVectorId, string sFamilyName, string sFamilyPath)
        {
            if (null == m_BimGjVectorInfo)
            {
                return false;
            }
            return m_BimGjVectorInfo.SetVectorInfo(sVectorId, sFamilyName, sFamilyPath);
        }

        public List<string> GetAllVectorFamilyPath()
        {
            if (null == m_BimGjVectorInfo)
            {
                return null;
            }
            return m_BimGjVectorInfo.GetAllVectorFamilyPath();
        }

        //解析参数数据 若数据中存在 $$参数名称 ，将参数名称转换为数据库中相应的数据
        public bool TraceParmValue(CBimComponentInfo componentInfo, string sValue, ref string sNewValue)
        {
            // Only a value whose first character is '$' is treated as a reference, so "a$b" or
            // "abc" come back unchanged; a null sValue throws here.
            int iIndex = sValue.IndexOf('$');
            if (-1 == iIndex || iIndex >= 1)
            {
                sNewValue = sValue;
                return true;
            }

            // Only the exact text "$cg" is resolved, to the height of the component's floor: for a
            // component on floor 3 whose CG is 3.3 the result is "3.3". Every other "$..." value
            // is returned as it is, and the method returns true in each case.
            if ("$cg" == sValue)
            {
                int iFloorID = componentInfo.FloorID;
                sNewValue = GetFloorCG(iFloorID).ToString();
                return true;
            }
            else
            {
                sNewValue = sValue;
                return true;
            }
        }


        //end
    }
}
