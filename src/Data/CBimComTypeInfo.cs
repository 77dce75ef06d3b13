/*
 * Groups the components of one component type. InitComTypeInfo queries the rows for that type,
 * creates a CBimComponentInfo for each row and lets it load its parameters and entities over the
 * same connection, keeping only components that load successfully. The list is then read by index
 * or as a whole, and Dispose disposes every component it holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenleVio.Common;
using FenleVio.Data.BimEntity;

namespace FenleVio.Data
{
    class CBimComTypeInfo : IDisposable
    {
        private int m_iComType; //菜单类型 
        //CBimComponentInfo 构件信息容器
        private List<CBimComponentInfo> m_ComponentInfoArr;
        public CBimComTypeInfo(int iComType)
        {
            m_iComType = iComType;
            m_ComponentInfoArr = new List<CBimComponentInfo>();
        }
        /// <summary>
        /// After this the list is null, so ComponentInfoArr returns null and GetComponentCount and
        /// GetComponentInfo throw.
        /// </summary>
        public void Dispose()
        {
            foreach (CBimComponentInfo componentInfo in m_ComponentInfoArr)
            {
                componentInfo.Dispose();
            }
            m_ComponentInfoArr = null;
        }

        public int ComType
        {
            get { return m_iComType; }
        }

        public List<CBimComponentInfo> ComponentInfoArr
        {
            get { return m_ComponentInfoArr; }
        }

        public string GetComtypeName()
        {
            string strName = "";
            // Drops the last two digits to get the category: 312 becomes 300 and 99 becomes 0. The
            // four listed categories get a name, and any other value gives "".
            int iType = m_iComType / 100 * 100;
            switch ((CComParmMacroDefine.ComType)iType)
            {
                case CComParmMacroDefine.ComType.LIANG:
                    {
                        strName = "梁";
                    }
                    break;
                case CComParmMacroDefine.ComType.QIANG:
                    {
                        strName = "墙";
                    }
                    break;
                case CComParmMacroDefine.ComType.ZHU:
                    {
                        strName = "柱";
                    }
                    break;
                case CComParmMacroDefine.ComType.BAN:
                    {
                        strName = "板";
                    }
                    break;
            }
            return strName;
        }

        public long GetComponentCount()
        {
            return m_ComponentInfoArr.Count;
        }

        public bool AddComponent(CBimComponentInfo componentInfo)
        {
            m_ComponentInfoArr.Add(componentInfo);
            return true;
        }

        /// <summary>
        /// Returns null instead of throwing for an index outside 0 to Count-1.
        /// </summary>
        public CBimComponentInfo GetComponentInfo(int iIndex)
        {
            if (iIndex < 0 || iIndex >= m_ComponentInfoArr.Count)
            {
                return null;
            }
            return m_ComponentInfoArr[iIndex];
        }

        public bool InitComTypeInfo(CBimConnectOpr connectOpr)
        {
            //构件基本信息
            CSQLTableCtrl sqlTableCtrl = null;
            if (!connectOpr.GetSQLTableCtrl(CBimComponentTableInfo.sql_SimComTypeInfo, ref sqlTableCtrl))
            {
                return false;
            }
            // The type filter is a bound parameter and has to be set before UpdateRecord runs the
            // query.
            sqlTableCtrl.BindAsInterger(CBimComponentTableInfo.field_comtype, ComType);

            if (!sqlTableCtrl.UpdateRecord())
            {
                return false;
            }

            while (sqlTableCtrl.TableNextRow())
            {
                {
                    //id                
                    int iComType = 0;
                    int iComId = 0;
                    int iFloorID = 0;

                    sqlTableCtrl.GetAsInteger(CBimComponentTableInfo.field_id, ref iComId);
                    sqlTableCtrl.GetAsInteger(CBimComponentTableInfo.field_comtype, ref iComType);
                    sqlTableCtrl.GetAsInteger(CBimComponentTableInfo.field_floorid, ref iFloorID);

                    CBimComponentInfo componentInfo = new CBimComponentInfo(iComId, iComType, iFloorID);
                    // The component reads its name and parameter blob from the row the cursor is
                    // on now, so this must happen before TableNextRow moves on; components that
                    // fail to load are left out.
                    if (componentInfo.InitComponentInfo(connectOpr, sqlTableCtrl))
                    {
                        AddComponent(componentInfo);
                    }
                   
                }                
            }
            sqlTableCtrl.Dispose();
            
            return true;
        }
    }
}
