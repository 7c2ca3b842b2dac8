using System;

namespace Brisalin.IBOSS.PRD.Basics.Library
{
    /// <summary>
    /// 值的转换
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// null、DBNull 为 null，其余转为 int
        /// </summary>
        public static int? ToNullableInt32(object value)
        {
            return value == null || value == DBNull.Value ? (int?)null : Convert.ToInt32(value);
        }
    }
}
