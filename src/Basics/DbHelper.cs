/*
 * Runs MySQL statements whose ? placeholders take the given values in order. Each call opens its
 * own connection and disposes it afterwards. Inside InTransaction, calls on the same thread
 * instead reuse that transaction's connection and leave it open. SaveRow, Where/Find and
 * ReplaceRows build the SQL text from table and column names and pass only the values as
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.Basics.Library;
using MySqlConnector;

namespace Brisalin.IBOSS.PRD.DataAccess
{
    /// <summary>
    /// 数据库访问：连接串取自 Setting.ini [DBSetting] ConnectionString，SQL 中的 ? 按顺序取参数值
    /// </summary>
    public static class DbHelper
    {
        /// <summary>
        /// Read once, when the class is first used, so a later edit to Setting.ini takes effect
        /// only after a restart.
        /// </summary>
        private static readonly string connectionString = INIUtility.Instance().ReadIniData("DBSetting", "ConnectionString");

        /// <summary>
        /// InTransaction 中的当前事务：其间的调用共用它的连接
        /// </summary>
        [ThreadStatic]
        private static MySqlTransaction current;

        private static MySqlCommand Command(MySqlConnection connection, string sql, object[] values)
        {
            // current is null outside InTransaction. Inside it, passing current attaches the
            // command to the thread's transaction, which MySqlConnector requires for commands on a
            // connection with an active transaction.
            MySqlCommand command = new MySqlCommand(sql, connection, current);
            // Parameters are unnamed and bind to the ? marks by position; a null value is sent as
            // SQL NULL.
            foreach (object value in values)
                command.Parameters.Add(new MySqlParameter { Value = value ?? DBNull.Value });
            return command;
        }

        private static MySqlConnection Open()
        {
            MySqlConnection connection = new MySqlConnection(connectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// 连接：事务中为事务的连接（不关闭），否则为新连接
        /// </summary>
        private static IDisposable Use(out MySqlConnection connection)
        {
            if (current != null)
            {
                connection = current.Connection;
                // Returning null makes the caller's using statement dispose nothing, so the
                // transaction's connection stays open for the rest of the work.
                return null;
            }
            return connection = Open();
        }

        /// <summary>
        /// 在一个事务（读已提交，只锁命中的行）中执行 work：其中的 DbHelper 调用全部成功才提交，否则回滚
        /// </summary>
        public static T InTransaction<T>(Func<T> work)
        {
            // A nested call joins the outer transaction and commits or fails with it.
            if (current != null)
                return work();
            using (MySqlConnection connection = Open())
            {
                try
                {
                    current = connection.BeginTransaction(IsolationLevel.ReadCommitted);
                    // If work throws, Commit is skipped and the transaction is left uncommitted
                    // when the connection is disposed.
                    T result = work();
                    current.Commit();
                    return result;
                }
                finally
                {
                    // current is per thread, and pool threads are reused, so it is cleared
                    // whatever happens. Otherwise the next request on this thread would pick up a
                    // finished transaction.
                    current = null;
                }
            }
        }

        public static DataSet GetDataSet(string sql, params object[] values)
        {
            MySqlConnection connection;
            using (Use(out connection))
            {
                DataSet ds = new DataSet();
                new MySqlDataAdapter(Command(connection, sql, values)).Fill(ds);
                return ds;
            }
        }

        public static int ExecuteNonQuery(string sql, params object[] values)
        {
            MySqlConnection connection;
            using (Use(out connection))
                return Command(connection, sql, values).ExecuteNonQuery();
        }

        /// <summary>
        /// 第一行第一列（如 INSERT ...; SELECT LAST_INSERT_ID()），无结果为 null
        /// </summary>
        public static object ExecuteScalar(string sql, params object[] values)
        {
            MySqlConnection connection;
            using (Use(out connection))
            {
                object value = Command(connection, sql, values).ExecuteScalar();
                // ADO.NET gives null when there are no rows and DBNull for a NULL value; both come
                // back as null.
                return value == DBNull.Value ? null : value;
            }
        }

        /// <summary>
        /// 保存 table 的一行（columns 取 values）：id 为 null 时新增，返回新主键；否则按主键 key 修改，返回命中的行数。
        /// accountID 不为 null 时新增的行记入该账套（AccountID 列），修改只及该账套的行
        /// </summary>
        public static int SaveRow(string table, string key, object id, int? accountID, string[] columns, IEnumerable<object> values)
        {
            List<object> v = values.ToList();
            if (id == null)
            {
                // Example: SaveRow("T", "ID", null, 3, {"A","B"}, {1,2}) sends insert into T (A,
                // B, AccountID) values (?, ?, ?); select last_insert_id() with 1, 2, 3. values
                // must hold one entry per column.
                string[] insert = accountID == null ? columns : columns.Concat(new[] { "AccountID" }).ToArray();
                if (accountID != null)
                    v.Add(accountID);
                // The insert yields no result set, so ExecuteScalar reads the id from the select.
                // Convert.ToInt32 throws OverflowException if that id exceeds int.MaxValue.
                return Convert.ToInt32(ExecuteScalar("insert into " + table + " (" + string.Join(", ", insert) + ") values (" +
                    string.Join(", ", insert.Select(c => "?")) + "); select last_insert_id()", v.ToArray()));
            }
            // With id 7, the same call sends update T set A = ?, B = ? where ID = ? and AccountID
            // = ? with 1, 2, 7, 3. id and account are appended after the column values to match
            // that order.
            v.Add(id);
            if (accountID != null)
                v.Add(accountID);
            return ExecuteNonQuery("update " + table + " set " + string.Join(", ", columns.Select(c => c + " = ?")) + " where " + key + " = ?" +
                (accountID == null ? "" : " and AccountID = ?"), v.ToArray());
        }

        /// <summary>
        /// 可选条件：条件与值成对，值为 null 或空串的不用，其余各以 " and 条件" 接起；条件中每个 ? 取该值，加入 args
        /// </summary>
        public static string Where(List<object> args, params object[] pairs)
        {
            string where = "";
            // pairs must have even length. null + "" is "", so null and empty values drop their
            // condition, while 0 or false still apply. Example: ("Name = ?", "", "(A = ? or B =
            // ?)", 5) gives " and (A = ? or B = ?)" and adds 5 to args twice.
            for (int i = 0; i < pairs.Length; i += 2)
                if (pairs[i + 1] + "" != "")
                {
                    string condition = (string)pairs[i];
                    where += " and " + condition;
                    args.AddRange(Enumerable.Repeat(pairs[i + 1], condition.Count(c => c == '?')));
                }
            return where;
        }

        /// <summary>
        /// sql（以可接 " and 条件" 的 where 结尾）接上 Where 的可选条件和 tail 后查询
        /// </summary>
        public static DataSet Find(string sql, string tail, params object[] pairs)
        {
            List<object> args = new List<object>();
            string where = Where(args, pairs);
            // sql must end in a where clause that can take more " and " terms, such as "... where
            // 1 = 1". tail follows after a space, for example an order by.
            return GetDataSet(sql + where + " " + tail, args.ToArray());
        }

        /// <summary>
        /// 换掉 table 中 keys = ids 的行：先删，再插入 rows（每行为 columns 的值，keys 取 ids）；返回插入的行数
        /// </summary>
        public static int ReplaceRows(string table, string[] keys, object[] ids, string[] columns, IEnumerable<object[]> rows)
        {
            // Each statement runs as its own call, so outside InTransaction the delete stays
            // committed even if a later insert fails.
            ExecuteNonQuery("delete from " + table + " where " + string.Join(" and ", keys.Select(k => k + " = ?")), ids);
            string[] all = keys.Concat(columns).ToArray();
            string insert = "insert into " + table + " (" + string.Join(", ", all) + ") values (" + string.Join(", ", all.Select(c => "?")) + ")";
            // Example: keys {"MainID"}, ids {4}, columns {"X","Y"} and rows {1,2} and {3,4} run
            // two inserts, with 4, 1, 2 and with 4, 3, 4, and return 2. With no rows it only
            // deletes and returns 0.
            return rows.Sum(row => ExecuteNonQuery(insert, ids.Concat(row).ToArray()));
        }
    }
}
