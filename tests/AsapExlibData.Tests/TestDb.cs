/*
 * Gives the tests one shared MySQL connection and a rebuilt schema. The static constructor puts
 * the connection into AsapPublic.Globe.AdoCn, which the code under test reads, so it runs before
 * Reset issues any SQL. Reset drops five tables and recreates them, one from a script file next to
 * the test assembly. Parallel runs are disabled because all tests share this database and the
 * global session fields.
 */
using System;
using System.Data;
using System.IO;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AsapExlibData.Tests
{
    /// <summary>
    /// The test database: a connection string from ASAP_TEST_DB (127.0.0.1 by default), tables built from scratch.
    /// </summary>
    public static class TestDb
    {
        public static readonly string ConnectionString = Environment.GetEnvironmentVariable("ASAP_TEST_DB")
            ?? "Server=127.0.0.1;User ID=asap_test;Password=asap_test;Database=asap_test";

        static TestDb()
        {
            // Runs on first access to TestDb, so the connection exists before the first Exec.
            AsapPublic.Globe.AdoCn = new DbAccess.AdoConnection(new MySqlConnection(ConnectionString));
        }

        public static void Reset()
        {
            // Dropping first lets each Reset start from empty tables, even after a failed run.
            Exec("drop table if exists System_CacuExpression, OrderHead, OrderDetail, Product, Customer");
            Exec(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "System_CacuExpression.sql")));
            Exec("create table OrderHead (ID varchar(36) primary key, Code varchar(20), CustomerID varchar(20), CustomerName varchar(50),"
                + " OrderDate datetime, Kind varchar(10), IsPaid tinyint(1), Status varchar(10), Amount decimal(18,2), Memo text, Pic blob)");
            Exec("create table OrderDetail (ID int primary key, OrderID varchar(36), ProductID varchar(20), ProductName varchar(50),"
                + " Unit varchar(10), Qty decimal(18,2), Price decimal(18,2), Amount decimal(18,2))");
            Exec("create table Product (ID varchar(20) primary key, Name varchar(50), Unit varchar(10))");
            Exec("create table Customer (ID varchar(20) primary key, Name varchar(50))");
        }

        public static void Exec(string Sql)
        {
            string strMsg;
            AsapPublic.Globe.AdoCn.ExecSql(Sql, out strMsg);
            // ExecSql reports failure through the out message, so any non-null message fails the
            // test.
            Assert.Null(strMsg);
        }

        public static DataTable Query(string Sql)
        {
            string strMsg;
            DataSet ds = AsapPublic.Globe.AdoCn.ExecSqlForDataSet(Sql, out strMsg);
            Assert.Null(strMsg);
            // Only the first table of the result set is returned.
            return ds.Tables[0];
        }
    }
}
