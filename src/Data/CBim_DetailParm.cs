/*
 * Holds one parameter kind from the ParmType enum; the constructor sets eInt, and Dispose releases
 * nothing.
 */
using System;

namespace FenleVio.Data
{
    /// <summary>
    /// 详细参数设置
    /// </summary>
    class CBim_DetailParm : IDisposable
    {
        public enum ParmType
        {
            /// <summary>
            /// Numbering starts at 1, so the default value 0 names no member, and the constructor's
            /// assignment keeps a new object from holding it.
            /// </summary>
            eInt = 1,
            eDouble,
            eXYZ,
            eBuf,
            eMap,
        }

        public ParmType ParmTypeValue { get; set; }
        /// <summary>
        /// 构造
        /// </summary>
        public CBim_DetailParm()
        {
            ParmTypeValue = ParmType.eInt;
        }

        /// <summary>
        /// 资源释放
        /// </summary>
        public void Dispose()
        {

        }
    }
}
