/*
 * Loads a floor's whole navigation table into memory once, then answers typed lookups by object id
 * and key. Each getter checks that the key's range maps to the matching value table, collects the
 * value ids from the in-memory rows in id order, and opens each value row with a parameterised
 * query. Entity classes call these getters with their own object ids and follow reference values
 * to other objects on the same floor. Failed lookups return false and leave single-value outputs
 * unchanged, while the array getters always return a list.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using FenleVio.Common;

namespace FenleVio.Data
{
    /// <summary>
    /// 一个楼层的构件详细参数: 导航表 sim_floor_parm_map_N (objid, key, valueid) 和按类型存放的值表
    /// (sim_floor_int_N, sim_floor_double_N, sim_floor_xyz_N, sim_floor_string_N, 以 id = valueid 查找)。
    /// key 所在的区段(BimDetailParm)决定值的类型: int 和引用(同层另一个对象的 objid)在 int 表, 字符串和
    /// CAD 句柄在 string 表。同一对象同一 key 可有多行, 按 id 顺序组成数组。
    /// </summary>
    class CBimAccess_SimFloor_ParmMap
    {
        /// <summary>
        /// Ordering by id gives every multi-row key its array order.
        /// </summary>
        public static readonly string sql_AllParmMap = "select * from sim_floor_parm_map_{0:d} order by id";
        public static readonly string table_Int = "sim_floor_int_{0:d}";
        public static readonly string table_Double = "sim_floor_double_{0:d}";
        public static readonly string table_XYZ = "sim_floor_xyz_{0:d}";
        public static readonly string table_String = "sim_floor_string_{0:d}";
        public static readonly string field_id = "id";
        public static readonly string field_value = "value";

        protected CBimConnectOpr m_ConnectOpr;
        protected int m_iFloorId;
        protected CSimFloor_ParmMapTable m_ParmMapTable;

        public CBimAccess_SimFloor_ParmMap(CBimConnectOpr connectOpr, int iFloorId)
        {
            m_ConnectOpr = connectOpr;
            m_iFloorId = iFloorId;
            m_ParmMapTable = new CSimFloor_ParmMapTable();
            m_ParmMapTable.InitFieldStr();

            //整层导航表读入内存
            CSQLTableCtrl sqlTableCtrl = null;
            // If the query fails, the table stays empty and every later lookup finds nothing.
            if (!connectOpr.GetSQLTableCtrl(string.Format(sql_AllParmMap, iFloorId), ref sqlTableCtrl))
            {
                return;
            }
            sqlTableCtrl.UpdateRecord();
            CSQLDataSet dataSet = m_ParmMapTable;
            sqlTableCtrl.BindDataSet(ref dataSet);
            // Later lookups read only m_ParmMapTable, not this control.
            sqlTableCtrl.Dispose();
        }

        //key 所在区段对应的值表
        protected string GetValueTable(int iKey)
        {
            // Keys below the double range, or at or above the reference start, are read from the
            // int table, which is why references are integer object ids.
            if (iKey < (int)BimDetailParm.m_iParmKeyDouble_Start || iKey >= (int)BimDetailParm.m_iParmKeyRefence_Start)
            {
                return table_Int;
            }
            if (iKey < (int)BimDetailParm.m_iParmKeyXYZ_Start)
            {
                return table_Double;
            }
            if (iKey < (int)BimDetailParm.m_iParmKeyBuf_Start)
            {
                return table_XYZ;
            }
            if (iKey >= (int)BimDetailParm.m_iParmKeyString_Start)
            {
                return table_String;
            }
            // Keys from the buffer start up to the string start map to an empty name, which no
            // getter accepts, so lookups on them always fail.
            return "";//buffer 没有读取
        }

        //对象某个 key 的全部 valueid
        protected List<int> GetValueIdArr(int iObjId, int iKey)
        {
            List<int> valueIdArr = new List<int>();
            // Every lookup scans all rows of the floor, so the cost grows with the table size;
            // matches come back in row order.
            for (int iRow = 0; iRow < m_ParmMapTable.GetRowCount(); iRow++)
            {
                if (iObjId == m_ParmMapTable.GetAsInteger(CSimFloor_ParmMapTable.CFieldInfo.objid, iRow) &&
                    iKey == m_ParmMapTable.GetAsInteger(CSimFloor_ParmMapTable.CFieldInfo.key, iRow))
                {
                    valueIdArr.Add(m_ParmMapTable.GetAsInteger(CSimFloor_ParmMapTable.CFieldInfo.valueid, iRow));
                }
            }
            return valueIdArr;
        }

        //按 valueid 打开值表中的一行, 没有该行时返回假
        protected bool OpenValue(string sTable, int iValueId, ref CSQLTableCtrl sqlTableCtrl)
        {
            // Format fills the floor number into the table name; for example, floor 3 with
            // table_Int gives select * from sim_floor_int_3 where id=@id. The value id is bound
            // separately.
            string sSql = string.Format("select * from " + sTable + " where id=@id", m_iFloorId);
            if (!m_ConnectOpr.GetSQLTableCtrl(sSql, ref sqlTableCtrl))
            {
                return false;
            }
            sqlTableCtrl.BindAsInterger(field_id, iValueId);
            sqlTableCtrl.UpdateRecord();
            // With no matching row, the control is disposed here. On success, the caller owns the
            // control and must dispose it.
            if (!sqlTableCtrl.TableNextRow())
            {
                sqlTableCtrl.Dispose();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 整数或引用(objid)数组, 按导航表顺序
        /// </summary>
        public bool GetAsIntegerArr(int iObjId, int iKey, ref List<int> valueArr)
        {
            // The list is assigned first, so callers can always iterate the result, even when
            // false is returned.
            valueArr = new List<int>();
            if (table_Int != GetValueTable(iKey))
            {
                return false;
            }
            foreach (int iValueId in GetValueIdArr(iObjId, iKey))
            {
                CSQLTableCtrl sqlTableCtrl = null;
                // Value ids without a value row are skipped, so the array may be shorter than the
                // number of navigation rows.
                if (OpenValue(table_Int, iValueId, ref sqlTableCtrl))
                {
                    int iValue = 0;
                    sqlTableCtrl.GetAsInteger(field_value, ref iValue);
                    sqlTableCtrl.Dispose();
                    valueArr.Add(iValue);
                }
            }
            return valueArr.Count > 0;
        }

        public bool GetAsInteger(int iObjId, int iKey, ref int iValue)
        {
            List<int> valueArr = null;
            if (!GetAsIntegerArr(iObjId, iKey, ref valueArr))
            {
                return false;
            }
            // When there are several rows, only the first in id order is used.
            iValue = valueArr[0];
            return true;
        }

        public bool GetAsFloat(int iObjId, int iKey, ref double dValue)
        {
            List<int> valueIdArr = GetValueIdArr(iObjId, iKey);
            CSQLTableCtrl sqlTableCtrl = null;
            // Only the first value id is opened. On failure, dValue keeps the value it had when
            // passed in.
            if (table_Double != GetValueTable(iKey) || valueIdArr.Count == 0 || !OpenValue(table_Double, valueIdArr[0], ref sqlTableCtrl))
            {
                return false;
            }
            sqlTableCtrl.GetAsFloat(field_value, ref dValue);
            sqlTableCtrl.Dispose();
            return true;
        }

        public bool GetAsXYZ(int iObjId, int iKey, ref XYZ ptValue)
        {
            List<int> valueIdArr = GetValueIdArr(iObjId, iKey);
            CSQLTableCtrl sqlTableCtrl = null;
            if (table_XYZ != GetValueTable(iKey) || valueIdArr.Count == 0 || !OpenValue(table_XYZ, valueIdArr[0], ref sqlTableCtrl))
            {
                return false;
            }
            // Reads the x, y and z columns of the row into a new point. On failure ptValue is left
            // unchanged, so a slab's slope points stay null.
            double dX = 0, dY = 0, dZ = 0;
            sqlTableCtrl.GetAsFloat("x", ref dX);
            sqlTableCtrl.GetAsFloat("y", ref dY);
            sqlTableCtrl.GetAsFloat("z", ref dZ);
            sqlTableCtrl.Dispose();
            ptValue = new XYZ(dX, dY, dZ);
            return true;
        }

        /// <summary>
        /// 字符串或CAD句柄数组, 按导航表顺序
        /// </summary>
        public bool GetAsStringArr(int iObjId, int iKey, ref List<string> valueArr)
        {
            // As in the integer array getter, the list is always assigned and missing value rows
            // are skipped.
            valueArr = new List<string>();
            if (table_String != GetValueTable(iKey))
            {
                return false;
            }
            foreach (int iValueId in GetValueIdArr(iObjId, iKey))
            {
                CSQLTableCtrl sqlTableCtrl = null;
                if (OpenValue(table_String, iValueId, ref sqlTableCtrl))
                {
                    string sValue = "";
                    sqlTableCtrl.GetAsString(field_value, ref sValue);
                    sqlTableCtrl.Dispose();
                    valueArr.Add(sValue);
                }
            }
            return valueArr.Count > 0;
        }

        public bool GetAsString(int iObjId, int iKey, ref string sValue)
        {
            List<string> valueArr = null;
            if (!GetAsStringArr(iObjId, iKey, ref valueArr))
            {
                return false;
            }
            // Takes the first string in id order.
            sValue = valueArr[0];
            return true;
        }

        /// <summary>
        /// 本层带有该 key 的对象, 按导航表顺序不重复
        /// </summary>
        public List<int> GetObjIdArr(int iKey)
        {
            List<int> objIdArr = new List<int>();
            for (int iRow = 0; iRow < m_ParmMapTable.GetRowCount(); iRow++)
            {
                int iObjId = m_ParmMapTable.GetAsInteger(CSimFloor_ParmMapTable.CFieldInfo.objid, iRow);
                // Each object id is kept once, at its first row; for example, rows with object ids
                // 5, 7, 5 for the key give [5, 7].
                if (iKey == m_ParmMapTable.GetAsInteger(CSimFloor_ParmMapTable.CFieldInfo.key, iRow) && !objIdArr.Contains(iObjId))
                {
                    objIdArr.Add(iObjId);
                }
            }
            return objIdArr;
        }
    }
}
