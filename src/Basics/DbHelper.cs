using System;
using System.Data;
using Brisalin.IBOSS.PRD.Basics.Library;
using MySqlConnector;

namespace Brisalin.IBOSS.PRD.DataAccess
{
    /// <summary>
    /// 数据库访问：连接串取自 Setting.ini [DBSetting] ConnectionString，SQL 中的 ? 按顺序取参数值
    /// </summary>
    public static class DbHelper
    {
        private static readonly string connectionString = INIUtility.Instance().ReadIniData("DBSetting", "ConnectionString");

        private static MySqlCommand Command(MySqlConnection connection, string sql, object[] values)
        {
            MySqlCommand command = new MySqlCommand(sql, connection);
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

        public static DataSet GetDataSet(string sql, params object[] values)
        {
            using (MySqlConnection connection = Open())
            {
                DataSet ds = new DataSet();
                new MySqlDataAdapter(Command(connection, sql, values)).Fill(ds);
                return ds;
            }
        }

        public static int ExecuteNonQuery(string sql, params object[] values)
        {
            using (MySqlConnection connection = Open())
                return Command(connection, sql, values).ExecuteNonQuery();
        }
    }
}
