/*
 * Builds insert and update statements from a comma-separated field list and values given either as
 * ready SQL literal text or as an ArrayList of objects converted to literals. The statements run
 * through AsapPublic.Globe.AdoCn, and a database error becomes an ApplicationException. Fields and
 * values are paired by position, so both lists must follow the same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace DbAccess
{
    /// <summary>
    /// 按栏位列表与值列表新增、修改数据
    /// </summary>
    public static class AdoTrans
    {
        /// <summary>
        /// 新增数据
        /// </summary>
        /// <param name="TableName">表名</param>
        /// <param name="FieldList">栏位列表A,B,C</param>
        /// <param name="FieldValueList">同顺序的SQL值列表，逗号分隔</param>
        public static int InsertData(string TableName, string FieldList, string FieldValueList)
        {
            // FieldValueList is inserted as written, so each value must already be SQL literal
            // text.
            return ExecSql("insert into " + TableName + "(" + FieldList + ") values (" + FieldValueList + ")");
        }

        public static int InsertData(string TableName, string FieldList, ArrayList FieldValueArray)
        {
            return InsertData(TableName, FieldList, string.Join(",", GetSqlValues(FieldValueArray)));
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        public static void UpdateData(string TableName, string FieldList, string FieldValueList, string PkeyCondition)
        {
            // The text value list is split on commas outside quotes before being paired with the
            // fields.
            UpdateFields(TableName, FieldList, SplitSqlValues(FieldValueList), PkeyCondition);
        }

        public static void UpdateData(string TableName, string FieldList, ArrayList FieldValueArray, string PkeyCondition)
        {
            UpdateFields(TableName, FieldList, GetSqlValues(FieldValueArray), PkeyCondition);
        }

        private static void UpdateFields(string TableName, string FieldList, List<string> SqlValues, string PkeyCondition)
        {
            string[] arrField = FieldList.Split(',');
            string strFieldNV = "";
            for (int i = 0; i < arrField.Length; i++)
            {
                // Fields and values are paired by index. For example, "Code, Qty" with "'A,1', 2"
                // gives "Code='A,1',Qty=2". There must be at least as many values as fields, and
                // extra values are ignored.
                strFieldNV += (i == 0 ? "" : ",") + arrField[i].Trim() + "=" + SqlValues[i];
            }
            ExecSql("update " + TableName + " set " + strFieldNV + " where " + PkeyCondition);
        }

        //值转为SQL写法
        private static List<string> GetSqlValues(ArrayList FieldValueArray)
        {
            List<string> lstValue = new List<string>();
            foreach (object objValue in FieldValueArray)
            {
                // Conversions: null or DBNull becomes null, bool becomes 1 or 0, DateTime becomes
                // a quoted yyyy-MM-dd HH:mm:ss, string and Guid become quoted with single quotes
                // doubled, and other values use invariant culture, so 1.5m is written 1.5.
                if (objValue == null || objValue is DBNull)
                    lstValue.Add("null");
                else if (objValue is bool)
                    lstValue.Add((bool)objValue ? "1" : "0");
                else if (objValue is DateTime)
                    lstValue.Add("'" + ((DateTime)objValue).ToString("yyyy-MM-dd HH:mm:ss") + "'");
                else if (objValue is string || objValue is Guid)
                    lstValue.Add("'" + objValue.ToString().Replace("'", "''") + "'");
                else
                    lstValue.Add(Convert.ToString(objValue, CultureInfo.InvariantCulture));
            }
            return lstValue;
        }

        //按引号外的逗号拆分SQL值列表
        private static List<string> SplitSqlValues(string FieldValueList)
        {
            List<string> lstValue = new List<string>();
            bool blnInQuote = false;
            int intStart = 0;
            for (int i = 0; i < FieldValueList.Length; i++)
            {
                if (FieldValueList[i] == '\'')
                {
                    // Each quote flips the state, so a doubled quote inside a literal such as
                    // 'a''b' flips twice and stays inside.
                    blnInQuote = !blnInQuote;
                }
                else if (FieldValueList[i] == ',' && !blnInQuote)
                {
                    lstValue.Add(FieldValueList.Substring(intStart, i - intStart).Trim());
                    intStart = i + 1;
                }
            }
            // The text after the last comma is always added, so an empty list yields one empty
            // value.
            lstValue.Add(FieldValueList.Substring(intStart).Trim());
            return lstValue;
        }

        private static int ExecSql(string Sql)
        {
            string strMsg;
            int intRow = AsapPublic.Globe.AdoCn.ExecSql(Sql, out strMsg);
            if (strMsg != null)
            {
                // This is where an ADO.NET error message becomes an ApplicationException.
                throw new ApplicationException(strMsg);
            }
            return intRow;
        }
    }
}
