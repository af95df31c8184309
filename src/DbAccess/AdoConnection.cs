/*
 * Runs SQL text over one ADO.NET connection handed in by the caller, for example the
 * MySqlConnector connection in the demo. Queries return a DataSet and commands return a row count.
 * Exceptions are caught and reported through ErrMsg, so callers check ErrMsg and throw their own
 * error, as AdoTrans and FillGridData do.
 */
using System;
using System.Data;
using System.Data.Common;

namespace DbAccess
{
    /// <summary>
    /// 数据库连接：通过调用程序传入的ADO.NET连接执行SQL
    /// </summary>
    public class AdoConnection
    {
        /// <summary>
        /// A single connection shared by every command. It is opened on first use and then left
        /// open.
        /// </summary>
        private DbConnection Cn;

        public AdoConnection(DbConnection Connection)
        {
            Cn = Connection;
        }

        /// <summary>
        /// 执行SQL并返回结果集，出错时ErrMsg为数据库的错误信息
        /// </summary>
        public DataSet ExecSqlForDataSet(string Sql, out string ErrMsg)
        {
            // Delegates to the ref overload with a 30-second timeout.
            ErrMsg = null;
            return ExecSqlForDataSet(Sql, 30, ref ErrMsg);
        }

        /// <summary>
        /// 执行SQL并返回结果集
        /// </summary>
        /// <param name="Sql">SQL语句</param>
        /// <param name="TimeOut">超时秒数</param>
        /// <param name="ErrMsg">成功时为null，否则为错误信息</param>
        public DataSet ExecSqlForDataSet(string Sql, int TimeOut, ref string ErrMsg)
        {
            // ErrMsg stays null on success. On failure it holds the exception message and the
            // DataSet is null, so callers must test ErrMsg before touching the result.
            ErrMsg = null;
            try
            {
                using (DbCommand cmd = CreateCommand(Sql, TimeOut))
                {
                    // The adapter comes from the provider factory of the connection in use, so any
                    // ADO.NET provider passed to the constructor works.
                    DbDataAdapter adapter = DbProviderFactories.GetFactory(Cn).CreateDataAdapter();
                    adapter.SelectCommand = cmd;
                    DataSet dsRet = new DataSet();
                    adapter.Fill(dsRet);
                    return dsRet;
                }
            }
            catch (Exception Exc)
            {
                ErrMsg = Exc.Message;
                return null;
            }
        }

        /// <summary>
        /// 执行SQL，返回影响的行数
        /// </summary>
        public int ExecSql(string Sql, out string ErrMsg)
        {
            // Returns -1 with the error message when the command fails.
            ErrMsg = null;
            try
            {
                using (DbCommand cmd = CreateCommand(Sql, 30))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (Exception Exc)
            {
                ErrMsg = Exc.Message;
                return -1;
            }
        }

        /// <summary>
        /// 执行对TableName的插入语句，返回插入的行数
        /// </summary>
        public int InsertIntoData(string Sql, string TableName, out string ErrMsg)
        {
            return ExecSql(Sql, out ErrMsg);
        }

        private DbCommand CreateCommand(string Sql, int TimeOut)
        {
            if (Cn.State != ConnectionState.Open)
            {
                Cn.Open();
            }
            DbCommand cmd = Cn.CreateCommand();
            cmd.CommandText = Sql;
            // The timeout is in seconds.
            cmd.CommandTimeout = TimeOut;
            return cmd;
        }
    }
}
