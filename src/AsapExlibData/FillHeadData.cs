/*
 * Loads one header row, either by running a SQL query or from a DataSet the caller passes in, and
 * pushes each column's value into the matching header control through the InterfaceData object. It
 * then runs every control's help-fill XML to copy related values from a foreign table into other
 * header controls. In the SQL-based constructors a query error shows a message box, sets FillCount
 * to -1 and stops before any fill. FillHead always ends by calling ReadHelpFill, which walks the
 * control hashtable and calls FillHelpData for each help-fill control. FillHelpData gets its
 * lookup query from GetHelpFillSQLString and copies the first result row into the form controls
 * named in the XML. The two-argument constructor sets only the control table and the data object,
 * so afterwards only ReadHelpFill, FillHelpData and GetHelpFillSQLString are meaningful.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using AsapControl.ControlInterface;
using AsapControl.Control;

namespace AsapExlibData
{
    /// <summary>
    /// 该类的用途，是把表头控件对应表头单的属性，从后台数据库把数据读出来 
    /// </summary>
    public class FillHeadData
    {
        /// <summary>
        /// ReadHelpFill iterates the values of this table; only values that implement
        /// IControlColAndText and are also WinForms controls take part in help filling.
        /// </summary>
        private Hashtable HashInterfaceObject;
        private String m_TableName;
        private string sSQL;
        private InterfaceData GetData;
        private DataSet RsInterface;

        /// <summary>
        /// Set to the row count of the first result table, or -1 when the query reports an error or
        /// the supplied DataSet is null or has no tables.
        /// </summary>
        public int FillCount;               //返回填充次数 -1:SQL异常
        public FillHeadData(Hashtable InterfaceObject, InterfaceData GetInterfaceData, string TableName, string SQLString)
            : this(InterfaceObject, GetInterfaceData, TableName, SQLString, false)
        { }

        String ErrorString = "";
        public FillHeadData(Hashtable InterfaceObject, InterfaceData GetInterfaceData, string TableName, string SQLString, bool isClearHeadCtrl)
        {
            sSQL = SQLString;
            HashInterfaceObject = InterfaceObject;
            GetData = GetInterfaceData;
            m_TableName = TableName;
            RsInterface = AsapPublic.Globe.AdoCn.ExecSqlForDataSet( sSQL, out ErrorString);

            // Only a null ErrorString counts as success; any other value, even an empty string,
            // ends construction with FillCount -1, so the header is neither filled nor
            // help-filled.
            if (ErrorString != null)
            {
                FillCount = -1;
                MessageBox.Show(ErrorString, "表头填充数据");
                return;
            }
            FillCount = RsInterface.Tables[0].Rows.Count;

            // With clearing requested and zero rows, each column of the empty result's schema has
            // its control reset to its default; FillHead then has no row to copy but still runs
            // the help fills.
            if (isClearHeadCtrl && RsInterface.Tables[0].Rows.Count <= 0) //如果读取不到数据，清除掉当前表头栏位的值
                foreach (DataColumn dCol in RsInterface.Tables[0].Columns)
                {
                    String fieldName = dCol.ColumnName;

                    GetData.SetDefaultHeadCtrlValue(GetData.GetControl(m_TableName, fieldName));
                }
            FillHead();
        }


        /// <summary>
        /// 填充表头帮助来源-xml格式串
        /// </summary>
        /// <param name="InterfaceObject"></param>
        /// <param name="GetInterfaceData"></param>
        /// <param name="TableName"></param>
        /// <param name="dsHeader"></param>
        /// <param name="isClearHeadCtrl"></param>
        public FillHeadData(Hashtable InterfaceObject, InterfaceData GetInterfaceData, string TableName, DataSet dsHeader, bool isClearHeadCtrl)
        {
            HashInterfaceObject = InterfaceObject;
            GetData = GetInterfaceData;
            m_TableName = TableName;
            RsInterface = dsHeader;
            // FillCount stays -1 when there is nothing to read, and the early return also skips
            // FillHead and the help fills.
            FillCount = -1;
            if (RsInterface == null || RsInterface.Tables.Count == 0)
                return;
            FillCount = RsInterface.Tables[0].Rows.Count;

            if (isClearHeadCtrl && RsInterface.Tables[0].Rows.Count <= 0) //如果读取不到数据，清除掉当前表头栏位的值
                foreach (DataColumn dCol in RsInterface.Tables[0].Columns)
                {
                    String fieldName = dCol.ColumnName;

                    GetData.SetDefaultHeadCtrlValue(GetData.GetControl(m_TableName, fieldName));
                }
            FillHead();
        }

        /// <summary>
        /// 填充帮助 -  帮助的连接条件  (商品资料输入备注取值)
        /// </summary>
        /// <param name="InterfaceObject"></param>
        /// <param name="GetInterfaceData"></param>
        public FillHeadData(Hashtable InterfaceObject, InterfaceData GetInterfaceData)
        {
            // Table name and header data stay unset here, so FillHead is never reached from this
            // constructor.
            GetData = GetInterfaceData;
            HashInterfaceObject = InterfaceObject;
        }

        /// <summary>
        /// 把表头的栏位填充数据
        /// </summary>
        private void FillHead()
        {
            // Only the first row is copied; any extra rows are counted in FillCount but ignored.
            if (RsInterface == null)
                return;      
            String fieldName = "";
            String curFieldValue = "";

            byte[] PicValue = null;
            if (RsInterface.Tables.Count == 0)
                return;
            if (RsInterface.Tables[0].Rows.Count > 0)
            {
                DataRow headRow = RsInterface.Tables[0].Rows[0];
                foreach (DataColumn dCol in RsInterface.Tables[0].Columns)
                {
                    fieldName = dCol.ColumnName;
                    if (headRow[dCol] != System.DBNull.Value)
                    {
                        // Binary columns are passed as raw bytes only when pictures are enabled on
                        // the data object; otherwise they fall through to the same text conversion
                        // as any other column.
                        if (dCol.DataType == typeof(byte[]) && GetData.m_IsOpenPic)
                        {

                            PicValue = (byte[])headRow[dCol];
                            GetData.SetHeadFieldValue(m_TableName, fieldName, PicValue);
                            continue;
                        }
                        curFieldValue = Convert.ToString(headRow[dCol]);
                    }
                    else
                        curFieldValue = "";

                    GetData.SetHeadFieldValue(m_TableName, fieldName, curFieldValue);
                }

            }

            // Runs even when the table had no rows, so the lookups use whatever values the header
            // controls hold at this point, including values just reset to defaults.
            ReadHelpFill();

        }



        /// <summary>
        /// 把每个栏位全部Read一次，全部要带回的栏位都带回
        /// </summary>
        public void ReadHelpFill()
        {
            // Passing true means mappings marked NotJoinFill="True" are skipped;
            // ReadHelpFill(false) applies them as well.
            ReadHelpFill(true);
        }

        public void ReadHelpFill(bool bFlag)
        {
            IControlColAndText HelpCtrl = null;
           
            // Hashtable order is not fixed, so if two help controls write the same form field,
            // which value is kept last is not predictable.
            foreach (DictionaryEntry dc in HashInterfaceObject)
            {
                if (dc.Value is IControlColAndText)
                {
                    HelpCtrl = (IControlColAndText)dc.Value;
                    if (HelpCtrl.HelpFill == "" || HelpCtrl.HelpFill == null)
                        continue;
                    // Only this exact empty element is skipped; any other text must be well-formed
                    // XML, or LoadXml in FillHelpData throws.
                    if (HelpCtrl.HelpFill == "<HelpFill></HelpFill>")
                        continue;

                    if (dc.Value is System.Windows.Forms.Control)
                        FillHelpData(HelpCtrl, bFlag);
                }
            }
        }


        /// <summary>
        /// 根据填充帮助的XML来填充该栏位的辅助信息
        /// </summary>
        /// <param name="HelpCtrl">要填辅助信息的控件</param>
        /// <param name="bFlag_JoinFill"></param>
        private void FillHelpData(IControlColAndText HelpCtrl, bool bFlag_JoinFill)
        {
            System.Xml.XmlDocument helpXmlDoc = new System.Xml.XmlDocument();
            string RefFieldName,											//参照栏位
                   SQLString,sErrMsg="";													//SQL语句
            string curRefValue = "";
            helpXmlDoc.LoadXml(HelpCtrl.HelpFill);
            SQLString = GetHelpFillSQLString(HelpCtrl);
            // An empty string means the control has no foreign table or join field, or the header
            // value to join on is empty; in every such case nothing is changed.
            if (SQLString == "")
                return;
            DataSet rs = AsapPublic.Globe.AdoCn.ExecSqlForDataSet(SQLString, out sErrMsg);
            if (sErrMsg != null)
            {
                MessageBox.Show(sErrMsg, "表头填充帮助");
                return;
            }
            if (rs.Tables.Count == 0)
                return;
            if (rs.Tables[0].Rows.Count == 0)
                return;
            XmlNode node1, node2;
            // Only the first lookup row is used, even when the join matches several rows.
            DataRow drH = rs.Tables[0].Rows[0];
            // Each child of the root is expected to hold a RefField and a FormField element;
            // children that lack either are skipped.
            XmlNodeList xnRefList = helpXmlDoc.DocumentElement.ChildNodes;        //xnRefList 参照表中的栏位集合
            foreach (XmlNode xn in xnRefList)
            { 
                node1 = xn.SelectSingleNode("RefField");
                node2 = xn.SelectSingleNode("FormField");
                if(node1 != null && node2 != null)
                {
                    // A mapping applies unless NotJoinFill is exactly "True" and join filling is
                    // on; for example, a mapping with NotJoinFill="True" is skipped by
                    // ReadHelpFill() but applied by ReadHelpFill(false).
                    if (node1.Attributes["NotJoinFill"] == null || node1.Attributes["NotJoinFill"].InnerText != "True" ||  !bFlag_JoinFill)
                    {
                        RefFieldName = node1.InnerText;
                        // Drops everything up to the first dot, so "Goods.Name" becomes "Name";
                        // with no dot IndexOf gives -1 and the whole name is kept.
                        RefFieldName = RefFieldName.Substring(RefFieldName.IndexOf(".") + 1);

                        //rs.Tables[0].Columns.Contains只能判断列名
                        if (rs.Tables[0].Columns.Contains(RefFieldName))
                        {
                            string FormField = node2.InnerText;

                            // 当对应栏位值为DBNull时，curRefValue = ""
                            curRefValue = "";
                            object odb = drH[RefFieldName];
                            // Null and DBNull both become an empty string, so the target control
                            // is cleared rather than left unchanged.
                            if ((!Object.Equals(odb, DBNull.Value)) && (odb != null))
                                curRefValue = odb.ToString();

                            //带出值内容设置			
                            Control FormCtrl = (Control)GetData.GetControl(FormField);

                            // A form field whose control cannot be found is skipped without any
                            // message.
                            if (FormCtrl != null)
                            {
                                if (FormCtrl is AmbitsComboBox)        //FormCtrl必须继承AmbitsComboBox
                                {
                                    // 修正ComboBox::FindStringExact搜索忽略大小写
                                    bool bFindByValue = (FormCtrl as AmbitsComboBox).FindByValue(curRefValue);
                                    // The combo box is matched by value first, then by display
                                    // text; if neither matches, its selection is cleared with
                                    // index -1.
                                    if (!bFindByValue)
                                    {
                                        bFindByValue = (FormCtrl as AmbitsComboBox).FindByText(curRefValue);
                                        if (!bFindByValue)
                                            (FormCtrl as AmbitsComboBox).SelectedIndex = -1;
                                    }

                                }
                                else if (FormCtrl is AmbitsCheckBox)
                                {
                                    // The check box changes only when AsapPublic.Globe.IsBoolean
                                    // accepts the value; otherwise it keeps its current state.
                                    if (AsapPublic.Globe.IsBoolean(curRefValue))
                                        ((CheckBox)FormCtrl).Checked = Convert.ToBoolean(curRefValue);
                                }
                                else if (FormCtrl is AmbitsGroupRadio)
                                {
                                    ((AmbitsGroupRadio)FormCtrl).RadioSelectedText = curRefValue;
                                }
                                else
                                {
                                    // Other controls get the value through the data object and
                                    // also keep it in Tag.
                                    GetData.SetHeadFieldValue(FormCtrl, curRefValue);
                                    FormCtrl.Tag = curRefValue;
                                }
                            }
                        }
                    }
                }
            }
           
        }

        /// <summary>
        /// 根据填充帮助的XML来填充该栏位的辅助信息
        /// </summary>
        /// <param name="HelpCtrl">要填辅助信息的控件</param>
        public void FillHelpData(IControlColAndText HelpCtrl)
        {
            FillHelpData(HelpCtrl, true);
        }

        /// <summary>
        ///  根据界面对应要填充栏位的XML串，返回要填充的帮助查询SQL语句
        /// </summary>
        /// <param name="HelpCtrl">可以性IControlColAndText接口的控件</param>
        /// <returns>SQL语句</returns>
        public string GetHelpFillSQLString(IControlColAndText HelpCtrl)
        {
            // Every early return yields "", which FillHelpData treats as nothing to look up.
            if(HelpCtrl.FKTable == "" || HelpCtrl.FKTable == null)
                return "";      
            string SQLString = "";
            string JoinField = "";
            if (HelpCtrl.JoinField == "" || HelpCtrl.JoinField == null)
            {
                return "";
            }

            //连接条件含有比较符号，值应该在后面
            string headFieldValue;
            string FormField = HelpCtrl.JoinField;
            AsapPublic.Globe.GetFirstStr(ref FormField, "=", true);
            JoinField = FormField;

            string tableName = AsapPublic.Globe.GetFirstStr(ref FormField, ".", true);
            string fieldName = FormField;
            // The header value is read through the table.field reference that the two GetFirstStr
            // calls leave behind; an empty value aborts with "".
            headFieldValue = GetData.GetHeadFieldValue(tableName + "." + fieldName, false);
            if (headFieldValue == "")
                return "";
            // Embedded quotes are doubled and the value is wrapped in quotes; for example O'Neil
            // becomes 'O''Neil'. A null value is not equal to "", so it gets past the check above
            // and becomes ''.
            headFieldValue = "'" + (headFieldValue ?? "").Replace("'", "''") + "'";
            string[] _sArySplit = HelpCtrl.JoinField.Split(new char[] { '=' });
            // With exactly one "=", the left side is kept and the right side is replaced by the
            // quoted value; for example, "Goods.ID=Order.GoodsID" with a header value of 12 gives
            // "Goods.ID='12'".
            if (_sArySplit.Length == 2)
                JoinField = _sArySplit[0] + "=" + headFieldValue;
            else
                JoinField = HelpCtrl.JoinField.Replace(JoinField, headFieldValue);

            // The foreign table name and the condition are joined into a query such as "select *
            // from Goods where Goods.ID='12'"; FillHelpData reads only its first row.
            SQLString = "select * from " + HelpCtrl.FKTable + " where " + JoinField;
            return SQLString;
        }
    }
}
