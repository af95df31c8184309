/*
 * Maps on-screen controls and grid cells to string values by name or "Table.Field", and builds SQL
 * text and calculated values from them. Lookups try the exact key in InterfaceObjects first and
 * then a case-insensitive match on the control's Name. Reads and writes go to a header control
 * when "Table.Field" resolves to a Control, otherwise to a row of the grid registered for that
 * table in InterfaceTable. Placeholders such as {Table.Field}, {@Sys_...}, <Sql>, <DefineSql>,
 * <DllFunction> and <Cacu> are expanded in stages by ReplacePara and the Deal* methods. The
 * insert, update, delete and query methods run the resulting SQL through AsapPublic.Globe.AdoCn.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;
using System.Globalization;
using System.Text.RegularExpressions;

namespace AsapExlibData
{
    //界面数据操作类
    public class InterfaceData
    {
        /// <summary>
        /// Keys are either "Table.Field" strings or plain names, and values can be controls,
        /// ToolBarButtons or ToolStripItems. Not every value is a Control, which is why most loops
        /// below test the type before casting.
        /// </summary>
        public System.Collections.Hashtable InterfaceObjects;   //界面对象集合
        /// <summary>
        /// Keyed by table name, and each value is cast to Globe.InterfaceTables. Its grid member is
        /// null for a header table and holds the detail grid otherwise. The grid, insert, update
        /// and visibility methods index this table directly, so it must be supplied through the
        /// two-argument constructor before they are called.
        /// </summary>
        public System.Collections.Hashtable InterfaceTable;     //present to table 关系集合
        private bool IsOpenPic;                                 //是否加载照片
        /// <summary>
        /// AddCatchHelp only appends rows when this is true and the help name is already present in
        /// CachHelpData.
        /// </summary>
        private bool IsCachHelpData;                            //是否对HELP数据缓存
        //缓存帮助数据(帮助名,第一帮助名)
        public Dictionary<string, Globe.CatchDataSql> CachHelpData = new Dictionary<string, Globe.CatchDataSql>();
        public Dictionary<string, string> CatchExpressData = new Dictionary<string, string>();

        /// <summary>
        /// Leaves InterfaceTable null, so only the lookups and value accessors that never touch
        /// InterfaceTable can be used with an instance built this way.
        /// </summary>
        public InterfaceData(Hashtable HashObject)
        {
            InterfaceObjects = HashObject;
        }

        //解析界面数据
        public InterfaceData(Hashtable HashObject, Hashtable HashTable)
        {
            // Both hashtables are kept by reference, so controls or tables the caller adds later
            // are visible to every lookup here.
            InterfaceObjects = HashObject;
            InterfaceTable = HashTable;
        }

        public bool m_IsOpenPic
        {
            set
            {
                this.IsOpenPic = value;
            }
            get
            {
                return IsOpenPic;
            }
        }
        /// <summary>
        /// Gates AddCatchHelp. While this is false, no cached help DataSet receives new rows.
        /// </summary>
        public bool m_IsCachHelpData
        {
            set
            {
                this.IsCachHelpData = value;
            }
            get
            {
                return IsCachHelpData;
            }
        }
        /*------------------------------------界面对象设置------------------------------------*/
        //根据控件名求出控件对象
        public TabControl getTabControl(string ControlName)
        {
            // The name lookup goes through GetControl, which also does a case-insensitive scan of
            // control names, and then the exact-key fallback. A result is returned only when its
            // runtime type is exactly TabControl.
            object ctrlObj = null;
            ctrlObj = GetControl(ControlName);
            if (ctrlObj == null)
            {
                ctrlObj = GetFieldControl(ControlName);
            }
            // Comparing the full type name rejects derived classes, unlike an `is` test. A control
            // of a subclass of TabControl therefore yields null.
            if (ctrlObj != null && ctrlObj.GetType().FullName == "System.Windows.Forms.TabControl")
            {
                return ctrlObj as TabControl;
            }
            return null;
        }
        //根据控件名求出控件对象
        public GroupBox getGroupBox(string ControlName)
        {
            // Uses the same two-step lookup as getTabControl. Any object whose exact type is not
            // GroupBox gives null.
            object ctrlObj = null;
            ctrlObj = GetControl(ControlName);
            if (ctrlObj == null)
            {
                ctrlObj = GetFieldControl(ControlName);
            }
            if (ctrlObj != null && ctrlObj.GetType().FullName == "System.Windows.Forms.GroupBox")
            {
                return ctrlObj as GroupBox;
            }
            return null;
        }
        //根据控件名求出label控件对象
        public AsapControl.Control.AmbitsLabel getAmbitsLabel(string ControlName)
        {
            // Uses the same name-then-key lookup, matching only the exact AmbitsLabel type name.
            object ctrlObj = null;
            ctrlObj = GetControl(ControlName);
            if (ctrlObj == null)
            {
                ctrlObj = GetFieldControl(ControlName);
            }
            if (ctrlObj != null && ctrlObj.GetType().FullName == "AsapControl.Control.AmbitsLabel")
            {
                return ctrlObj as AsapControl.Control.AmbitsLabel;
            }
            return null;
        }
        //根据控件名求出控件对象
        public AsapControl.Control.AmbitsTextBox getAmbitsTextBox(string TableName, string FieldName)
        {
            // Only the composed "Table.Field" key is tried, with no scan by control Name. A text
            // box registered under its own name alone is not found through this overload.
            object ctrlObj = null;
            ctrlObj = GetControl(TableName, FieldName);
            if (ctrlObj != null && ctrlObj.GetType().FullName == "AsapControl.Control.AmbitsTextBox")
            {
                return ctrlObj as AsapControl.Control.AmbitsTextBox;
            }
            return null;
        }
        /// <summary>
        /// 根据控件名求出控件对象
        /// </summary>
        /// <param name="ControlName"></param>
        /// <returns></returns>
        public AsapControl.Control.AmbitsTextBox getAmbitsTextBox(string ControlName)
        {
            // Name-based variant: it tries GetControl, including its case-insensitive Name scan,
            // and then the exact key. The exact type must be AmbitsTextBox.
            object ctrlObj = null;
            ctrlObj = GetControl(ControlName);
            if (ctrlObj == null)
            {
                ctrlObj = GetFieldControl(ControlName);
            }
            if (ctrlObj != null && ctrlObj.GetType().FullName == "AsapControl.Control.AmbitsTextBox")
            {
                return ctrlObj as AsapControl.Control.AmbitsTextBox;
            }
            return null;
        }
        /// <summary>
        /// 根据控件名求出控件对象
        /// </summary>
        /// <param name="ControlName"></param>
        /// <returns></returns>
        public AsapControl.Control.AmbitsRichTextBox getAmbitsRichTextBox(string ControlName)
        {
            // Same lookup pattern. It returns the control only when its exact type is
            // AmbitsRichTextBox, otherwise null.
            object ctrlObj = null;
            ctrlObj = GetControl(ControlName);
            if (ctrlObj == null)
            {
                ctrlObj = GetFieldControl(ControlName);
            }
            if (ctrlObj != null && ctrlObj.GetType().FullName == "AsapControl.Control.AmbitsRichTextBox")
            {
                return ctrlObj as AsapControl.Control.AmbitsRichTextBox;
            }
            return null;
        }
        /// <summary>
        /// Name-based combo lookup. Any other type found under the name yields null.
        /// </summary>
        public AsapControl.Control.AmbitsComboBox getAmbitsComboBox(string ControlName)
        {
            object ctrlObj = null;
            ctrlObj = GetControl(ControlName);
            if (ctrlObj == null)
            {
                ctrlObj = GetFieldControl(ControlName);
            }
            if (ctrlObj != null && ctrlObj.GetType().FullName == "AsapControl.Control.AmbitsComboBox")
            {
                return ctrlObj as AsapControl.Control.AmbitsComboBox;
            }
            return null;

        }
        //根据控件名求出控件对象
        public AsapControl.Control.AmbitsComboBox getAmbitsComboBox(string TableName, string FieldName)
        {
            // Key-only lookup of "Table.Field", so case or Name differences are not tolerated
            // here.
            object ctrlObj = null;
            ctrlObj = GetControl(TableName, FieldName);
            if (ctrlObj != null && ctrlObj.GetType().FullName == "AsapControl.Control.AmbitsComboBox")
            {
                return ctrlObj as AsapControl.Control.AmbitsComboBox;
            }
            return null;
        }
        //根据控件名求出控件对象
        public AsapControl.Control.AmbitsDateTime getAmbitsDateTime(string TableName, string FieldName)
        {
            // Key-only lookup for a date control under "Table.Field".
            object ctrlObj = null;
            ctrlObj = GetControl(TableName, FieldName);
            if (ctrlObj != null && ctrlObj.GetType().FullName == "AsapControl.Control.AmbitsDateTime")
            {
                return ctrlObj as AsapControl.Control.AmbitsDateTime;
            }
            return null;
        }
        /// <summary>
        /// 根据控件名求出控件对象
        /// </summary>
        /// <param name="ControlName"></param>
        /// <returns></returns>
        public AsapControl.Control.AmbitsDateTime getAmbitsDateTime(string ControlName)
        {
            // Name-based date control lookup with the same exact-type rule.
            object ctrlObj = null;
            ctrlObj = GetControl(ControlName);
            if (ctrlObj == null)
            {
                ctrlObj = GetFieldControl(ControlName);
            }
            if (ctrlObj != null && ctrlObj.GetType().FullName == "AsapControl.Control.AmbitsDateTime")
            {
                return ctrlObj as AsapControl.Control.AmbitsDateTime;
            }
            return null;
        }
        /// <summary>
        /// Key-only lookup for a check box under "Table.Field".
        /// </summary>
        public AsapControl.Control.AmbitsCheckBox getAmbitsCheckBox(string TableName, string FieldName)
        {
            object ctrlObj = null;
            ctrlObj = GetControl(TableName, FieldName);
            if (ctrlObj != null && ctrlObj.GetType().FullName == "AsapControl.Control.AmbitsCheckBox")
            {
                return ctrlObj as AsapControl.Control.AmbitsCheckBox;
            }
            return null;
        }
        /// <summary>
        /// 根据控件名求出控件对象
        /// </summary>
        /// <param name="ControlName"></param>
        /// <returns></returns>
        public AsapControl.Control.AmbitsCheckBox getAmbitsCheckBox(string ControlName)
        {
            // Name-based check box lookup. A plain Windows Forms CheckBox is not returned here.
            object ctrlObj = null;
            ctrlObj = GetControl(ControlName);
            if (ctrlObj == null)
            {
                ctrlObj = GetFieldControl(ControlName);
            }
            if (ctrlObj != null && ctrlObj.GetType().FullName == "AsapControl.Control.AmbitsCheckBox")
            {
                return ctrlObj as AsapControl.Control.AmbitsCheckBox;
            }
            return null;
        }
        //根据控件名求出控件对象
        public AsapControl.Control.AmbitsTree getAmbitsTree(string ControlName)
        {
            // There is no GetFieldControl fallback here, so the result depends on GetControl's
            // exact-key lookup and its case-insensitive Name scan.
            object ctrlObj = null;
            ctrlObj = GetControl(ControlName);
            if (ctrlObj != null && ctrlObj.GetType().FullName == "AsapControl.Control.AmbitsTree")
            {
                return ctrlObj as AsapControl.Control.AmbitsTree;
            }
            return null;
        }
        //根据控件名求出控件对象
        public AsapControl.Control.AmbitsFlexGrid getAmbitsFlexGrid(string ControlName)
        {
            // Grids are found by control name. GetGridFieldValue and the visibility and read-only
            // helpers call this with a table name when InterfaceTable has no entry for it.
            object ctrlObj = null;
            ctrlObj = GetControl(ControlName);
            if (ctrlObj != null && ctrlObj.GetType().FullName == "AsapControl.Control.AmbitsFlexGrid")
            {
                return ctrlObj as AsapControl.Control.AmbitsFlexGrid;
            }
            return null;
        }
        /// <summary>
        /// 新表格控件的方法
        /// </summary>
        /// <param name="ControlName"></param>
        /// <returns></returns>
        public AsapControl.Control.AmbitsGridView getAmbitsGridView(string ControlName)
        {
            object ctrlObj = null;
            ctrlObj = GetControl(ControlName);
            // Compares Type objects instead of full names. The effect is the same: only the exact
            // AmbitsGridView type passes.
            if (ctrlObj != null && ctrlObj.GetType() == typeof(AsapControl.Control.AmbitsGridView))
            {
                return ctrlObj as AsapControl.Control.AmbitsGridView;
            }
            return null;
        }
        //根据控件名求出控件对象
        public AsapControl.Control.AmbitsGroupRadio getAmbitsGroupRadio(string ControlName)
        {
            // Name-based radio group lookup with the exact-key fallback.
            object ctrlObj = null;
            ctrlObj = GetControl(ControlName);
            if (ctrlObj == null)
            {
                ctrlObj = GetFieldControl(ControlName);
            }
            if (ctrlObj != null && ctrlObj.GetType().FullName == "AsapControl.Control.AmbitsGroupRadio")
            {
                return ctrlObj as AsapControl.Control.AmbitsGroupRadio;
            }
            return null;
        }
        //求出控件对象
        public object GetControl(string TableName, string FieldName)
        {
            // Only an exact key match counts. Hashtable string keys compare case-sensitively by
            // default, so "orders.qty" does not find "Orders.Qty".
            object ctrlObj = null;//当前的界面对象
            string strControlName = "";
            // For example, TableName "Orders" and FieldName "Qty" give the key "Orders.Qty".
            strControlName = TableName + "." + FieldName;
            if (InterfaceObjects.Contains(strControlName))
            {
                ctrlObj = InterfaceObjects[strControlName];
            }

            return ctrlObj;
        }
        //求出控件对象
        public object GetFieldControl(string TableFieldName)
        {
            object ctrlObj = null;//当前的界面对象

            if (InterfaceObjects.Contains(TableFieldName))
            {
                ctrlObj = InterfaceObjects[TableFieldName];
            }

            return ctrlObj;
        }
        //求出控件对象
        public object GetControl(string ControlName)
        {
            object ctrlObj = null;//当前的界面对象
            string strCtlName = "";
            // An exact key hit is returned at once. The slower scan below runs only when the key
            // is missing or maps to null.
            if (InterfaceObjects.Contains(ControlName))
            {
                ctrlObj = InterfaceObjects[ControlName];
            }
            if (ctrlObj == null)
            {
                // The fallback scan lowercases both names and compares them. When several controls
                // share a name, the first one in Hashtable enumeration order wins, and that order
                // is not defined.
                foreach (DictionaryEntry dictObj in InterfaceObjects)
                {
                    ctrlObj = dictObj.Value;
                    if (ctrlObj is System.Windows.Forms.Control)
                    {
                        Control ctrl = ctrlObj as Control;
                        strCtlName = ctrl.Name.ToLower();
                        if (ControlName.ToLower() == strCtlName)
                        {
                            break;
                        }
                    }
                    // Cleared on every non-matching pass, so a loop that finds nothing returns
                    // null instead of the last value it looked at.
                    ctrlObj = null;
                }
            }
            return ctrlObj;
        }
        public object GetObject(string CtrlName)
        {
            // Unlike GetControl, the scan here accepts any object with a Name property, such as a
            // ToolStripItem, and compares with invariant-culture, case-insensitive rules.
            object resultValue = null;
            if (InterfaceObjects.Contains(CtrlName))
            {
                return InterfaceObjects[CtrlName];
            }
            foreach (DictionaryEntry obj in InterfaceObjects)
            {
                resultValue = obj.Value;
                if (resultValue != null)
                {
                    string controlName = "";
                    try
                    {
                        // For an object without a Name property, GetProperty returns null and
                        // GetValue throws. The catch then skips that entry instead of failing the
                        // whole search.
                        controlName = System.Convert.ToString(resultValue.GetType().GetProperty("Name").GetValue(resultValue, null));
                    }
                    catch
                    {
                        continue;
                    }

                    if (controlName.Equals(CtrlName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return obj.Value;
                    }
                }
            }
            return null;
        }
        //根据TAB键的顺序求出控件对象
        public object GetControl(int TabIndex)
        {
            // Returns the first control whose TabIndex equals the argument. Enumeration order
            // decides which one wins when several share an index.
            object ctrlObj = null;//当前的界面对象

            int intChildTabIndex;

            foreach (DictionaryEntry dictObj in InterfaceObjects)
            {
                if (dictObj.Value is System.Windows.Forms.Control)
                {
                    intChildTabIndex = (dictObj.Value as System.Windows.Forms.Control).TabIndex;
                    // A TabIndex of 0 or less never matches. Containers are excluded:
                    // ScrollableControl covers panels, forms and tab pages, and TabControl is
                    // excluded separately.
                    if (intChildTabIndex > 0 && intChildTabIndex == TabIndex && !(dictObj.Value is ScrollableControl) && !(dictObj.Value is TabPage) && !(dictObj.Value is TabControl))
                    {
                        ctrlObj = dictObj.Value;
                        break;
                    }
                }
            }

            return ctrlObj;
        }
        private string GetHeadFieldValue(Object Sender, bool IsReplaceChar)
        {
            // Every type test is separate, so the last matching branch decides the value. An
            // object of any type not listed gives an empty string.
            string strValue = "";
            if (Sender.GetType().FullName == "AsapControl.Control.AmbitsTextBox")
            {
                strValue = (Sender as AsapControl.Control.AmbitsTextBox).Text;
            }
            if (Sender.GetType().FullName == "AsapControl.Control.AmbitsDateTime")
            {
                strValue = (Sender as AsapControl.Control.AmbitsDateTime).Value;
            }
            if (Sender.GetType().FullName == "AsapControl.Control.AmbitsRichTextBox")
            {
                strValue = (Sender as AsapControl.Control.AmbitsRichTextBox).Text;
            }
            // The combo's Value, the bound key, is preferred. Its display Text is used only when
            // Value is null or empty.
            if (Sender.GetType().FullName == "AsapControl.Control.AmbitsComboBox")
            {
                string strval = (Sender as AsapControl.Control.AmbitsComboBox).Value;
                if (strval == null || strval == "")
                {
                    strValue = (Sender as AsapControl.Control.AmbitsComboBox).Text;
                }
                else
                {
                    strValue = strval;
                }
            }
            // bool.ToString gives "True" or "False", which is the form SetHeadFieldValue and
            // GetDataType accept back through IsBoolean and Convert.ToBoolean.
            if (Sender.GetType().FullName == "AsapControl.Control.AmbitsCheckBox")
            {
                strValue = (Sender as AsapControl.Control.AmbitsCheckBox).Checked.ToString();
            }
            if (Sender.GetType().FullName == "System.Windows.Forms.CheckBox")
            {
                strValue = (Sender as CheckBox).Checked.ToString();
            }
            if (Sender.GetType().FullName == "AsapControl.Control.AmbitsGroupRadio")
            {
                strValue = (Sender as AsapControl.Control.AmbitsGroupRadio).RadioSelectedText;
            }
            if (Sender.GetType().FullName == "System.Windows.Forms.TextBox")
            {
                strValue = (Sender as System.Windows.Forms.TextBox).Text;
            }
            // This uses `is`, so any class derived from Label is read here as well, even if an
            // earlier branch already set the value.
            if (Sender is Label)
            {
                strValue = (Sender as Label).Text;
            }
            // Doubling single quotes makes the value fit inside a SQL string literal, for example
            // it's becomes it''s.
            if (IsReplaceChar)
            {
                return strValue.Replace("'", "''");
            }
            else
            {
                return strValue;
            }
        }
        public string GetHeadFieldValue(Object Sender)
        {
            // The public object overload always escapes quotes. Callers that need the raw text go
            // through the string overload with IsReplaceChar false.
            return GetHeadFieldValue(Sender, true);
        }
        /// <summary>
        /// 给主表控件赋值
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public bool SetHeadFieldValue(Object Sender, string text)
        {
            // Each type test is independent, and the method returns true whatever happens, even
            // when the object matches no branch and nothing is set.
            if (Sender is AsapControl.Control.AmbitsButton)
            {
                (Sender as AsapControl.Control.AmbitsButton).Text = text;
            }
            if (Sender is AsapControl.Control.AmbitsTextBox)
            {
                AsapControl.Control.AmbitsTextBox textbox = Sender as AsapControl.Control.AmbitsTextBox;
                // String and Guid fields take the text unchanged. Every other DataType goes
                // through the decimal-format check below.
                if (textbox.DataType == "System.String" || textbox.DataType == "System.Guid")
                {
                    (Sender as AsapControl.Control.AmbitsTextBox).Text = text;
                }
                else
                {
                    // With IsFormatdecimal set, non-empty text must parse as a decimal, otherwise
                    // Convert.ToDecimal throws FormatException to the caller. Empty text clears
                    // the box.
                    if (textbox.IsFormatdecimal)//if is decimal ,will format value
                    {
                        if (text != "")
                        {
                            // Math.Round on a decimal uses banker's rounding by default. With
                            // DecLong 2, the value 2.345 becomes 2.34 and 2.355 becomes 2.36, and
                            // the result is then passed through AddZero.
                            decimal value = Math.Round(Convert.ToDecimal(text), textbox.DecLong);
                            (Sender as AsapControl.Control.AmbitsTextBox).Text = Convert.ToString(Express.ExpressCalculate.AddZero(value, textbox.DecLong));
                        }
                        else
                        {
                            (Sender as AsapControl.Control.AmbitsTextBox).Text = text;
                        }
                    }
                    else
                    {
                        (Sender as AsapControl.Control.AmbitsTextBox).Text = text;
                    }
                }
            }
            // The incoming text is first normalised by getDate according to the control's
            // DateType, and the normalised string is what is shown.
            if (Sender is AsapControl.Control.AmbitsDateTime)
            {
                text = AsapPublic.Globe.getDate((Sender as AsapControl.Control.AmbitsDateTime).DateType, text);
                (Sender as AsapControl.Control.AmbitsDateTime).Text = text;
            }
            if (Sender is AsapControl.Control.AmbitsComboBox)
            {
                // The combo first tries to select an item whose value equals the text. Only when
                // no such item exists is the raw text written into the edit portion.
                bool IsFindValue = (Sender as AsapControl.Control.AmbitsComboBox).FindByValue(text);
                if (!IsFindValue)
                {
                    (Sender as AsapControl.Control.AmbitsComboBox).Text = text;
                }
            }
            // Text that IsBoolean rejects leaves the check box unchanged, so an empty string does
            // not clear it.
            if (Sender is System.Windows.Forms.CheckBox && AsapPublic.Globe.IsBoolean(text))
            {
                (Sender as System.Windows.Forms.CheckBox).Checked = Convert.ToBoolean(text);
            }
            if (Sender is AsapControl.Control.AmbitsCheckBox && AsapPublic.Globe.IsBoolean(text))
            {
                (Sender as AsapControl.Control.AmbitsCheckBox).Checked = Convert.ToBoolean(text);
            }
            if (Sender is AsapControl.Control.AmbitsRichTextBox)
            {
                (Sender as AsapControl.Control.AmbitsRichTextBox).Text = text;
            }
            if (Sender is AsapControl.Control.AmbitsGroupRadio)
            {
                (Sender as AsapControl.Control.AmbitsGroupRadio).RadioSelectedText = text;
            }
            if (Sender.GetType().FullName == "System.Windows.Forms.TextBox")
            {
                (Sender as System.Windows.Forms.TextBox).Text = text;
            }
            if (Sender is Label)
            {
                (Sender as Label).Text = text;
            }
            // Always true. Callers cannot use the result to tell whether anything was written.
            return true;
        }
        public string GetHeadFieldValue(string TableName, string FieldName)
        {
            Object Sender = null;
            string strValue = "";
            // Only the exact "Table.Field" key is looked up. A missing control or a non-Control
            // object gives an empty string, not an exception.
            Sender = GetControl(TableName, FieldName);
            if (Sender is Control)
            {
                return GetHeadFieldValue(Sender);
            }
            return strValue;
        }

        public string GetHeadFieldValue(string TableFieldName)
        {
            return GetHeadFieldValue(TableFieldName, true);
        }
        public string GetHeadFieldValue(string TableFieldName, bool IsReplaceChar)
        {
            Object Sender = null;
            string strFieldName = TableFieldName;
            string strTableName = "", strField = "";
            // The helper's return value is used as the table name, and strFieldName is left
            // holding the remainder as the field name.
            strTableName = AsapPublic.Globe.GetFirstStr(ref strFieldName, ".", true);
            strField = strFieldName;
            string strValue = "";
            Sender = GetControl(strTableName, strField);
            if (Sender == null)
            {
                // If the split key finds nothing, the whole argument is retried as a control name.
                // That retry includes the case-insensitive Name scan, so plain control names work
                // here too.
                Sender = GetControl(TableFieldName);
            }
            if (Sender is Control)
            {
                try
                {
                    return GetHeadFieldValue(Sender, IsReplaceChar);
                }
                catch (Exception)
                {
                    // Any failure while reading is reported as a new Exception naming the field.
                    // The original exception is not attached.
                    throw new Exception("未找到控件 " + TableFieldName);
                }
            }
            return strValue;
        }
        public bool SetHeadFieldValue(string TableName, string FieldName, string text)
        {
            Object Sender = null;
            // Only the exact "Table.Field" key is tried. The result is true whether or not a
            // control was found.
            Sender = GetControl(TableName, FieldName);
            if (Sender is Control)
            {
                SetHeadFieldValue(Sender, text);
                return true;
            }
            return true;

        }
        /// <summary>
        /// 设置图片控件的值
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="FieldName"></param>
        /// <param name="ImageByte"></param>
        public bool SetHeadFieldValue(string TableName, string FieldName, byte[] ImageByte)
        {
            object Sender = null;
            Sender = GetControl(TableName, FieldName);
            // The picture is loaded only for an AmbitsImage with a non-empty array. ImageByte must
            // not be null when the target is an AmbitsImage, because Length is read in that case.
            if (Sender is AsapControl.Control.AmbitsImage && ImageByte.Length > 0)
            {
                (Sender as AsapControl.Control.AmbitsImage).OpenPicture(ImageByte);
            }
            return true;
        }
        public bool SetHeadTableFieldValue(string TableFieldName, string text)
        {
            Object Sender = null;
            string strFieldName = TableFieldName;
            string strTableName = "", strField = "";
            // The argument is split into table and field the same way as in
            // GetHeadFieldValue(string, bool), but there is no fallback to a plain control name.
            strTableName = AsapPublic.Globe.GetFirstStr(ref strFieldName, ".", true);
            strField = strFieldName;
            Sender = GetControl(strTableName, strField);
            if (Sender is Control)
            {
                SetHeadFieldValue(Sender, text);
                return true;
            }
            return true;
        }
        public bool SetHeadFieldValue(string ControlName, string text)
        {
            Object Sender = null;
            // The lookup goes through GetControl, so a control registered under a different key is
            // still found by its Name, ignoring case.
            Sender = GetControl(ControlName);
            if (Sender is Control)
            {
                SetHeadFieldValue(Sender, text);
                return true;
            }
            return true;
        }
        public static void setColValueFormat(int i_Row, string ColName, object text, AsapControl.Control.AmbitsFlexGrid grid)
        {
            // The column's CtrlType and DataType decide how the value is written. getGridColumn is
            // called again for each property, so the column must exist under ColName.
            if (grid.getGridColumn(ColName).CtrlType == "AsapControl.Control.AmbitsTextBox")
            {
                if (grid.getGridColumn(ColName).DataType == "System.String")
                    grid[i_Row, ColName] = text;
                else if (grid.getGridColumn(ColName).IsFormatdecimal)
                {
                    // A null or empty value clears the cell. Otherwise the value is rounded to
                    // DecLong places, for example 3.14159 with DecLong 2 becomes 3.14, and then
                    // passed through AddZero.
                    if (text != null && Convert.ToString(text) != "")
                    {
                        decimal value = Math.Round(Convert.ToDecimal(text), grid.getGridColumn(ColName).DecLong);
                        grid[i_Row, ColName] = Express.ExpressCalculate.AddZero(value, grid.getGridColumn(ColName).DecLong);
                    }
                    else
                        grid[i_Row, ColName] = null;
                }
                else
                {
                    // For non-string, non-formatted text columns, an empty string is stored as
                    // null so the cell is empty instead of holding "".
                    if (text == null || Convert.ToString(text) == string.Empty)
                        grid[i_Row, ColName] = null;
                    else
                        grid[i_Row, ColName] = text;
                }
            }
            else if (grid.getGridColumn(ColName).CtrlType == "AsapControl.Control.AmbitsDateTime")
            {
                // An empty date is stored as null. Any other value is written unchanged, with no
                // date normalisation in this path.
                if (text == null || Convert.ToString(text) == string.Empty)
                    grid[i_Row, ColName] = null;
                else
                    grid[i_Row, ColName] = text;
            }
            else
            {
                grid[i_Row, ColName] = text;
            }
        }
        public bool SetGridFieldValue(string TableName, string FieldName, string text)
        {
            // A missing table entry, a header-only table with no grid, or a missing column all end
            // silently with true.
            Object Gridobj = InterfaceTable[TableName];
            if (Gridobj != null)
            {
                Globe.InterfaceTables tableobj = (Globe.InterfaceTables)Gridobj;
                if (tableobj.grid != null)
                {
                    AsapControl.Control.AmbitsFlexGrid Grid = tableobj.grid;
                    // Only the grid's current row is written, and only when it is a data row. With
                    // one fixed header row, Rows.Fixed is 1, so when Row is 0 nothing is written.
                    if (Grid.Cols.Contains(TableName + "." + FieldName) && Grid.Row >= Grid.Rows.Fixed)
                    {
                        setColValueFormat(Grid.Row, TableName + "." + FieldName, text, Grid);
                    }
                }
            }
            return true;
        }
        public bool SetGridFieldValue(string TableFieldName, string text)
        {
            // TableFieldName is passed by ref, so afterwards it holds only the field part. The
            // full key is rebuilt by concatenation below.
            string TableName = AsapPublic.Globe.GetFirstStr(ref TableFieldName, ".", true);
            Object Gridobj = InterfaceTable[TableName];
            if (Gridobj != null)
            {
                Globe.InterfaceTables tableobj = (Globe.InterfaceTables)Gridobj;
                if (tableobj.grid != null)
                {
                    AsapControl.Control.AmbitsFlexGrid Grid = tableobj.grid;
                    if (Grid.Cols.Contains(TableName + "." + TableFieldName) && Grid.Row >= Grid.Rows.Fixed)
                    {
                        // Delegates to the three-argument overload, which repeats the same table,
                        // column and current-row checks before writing.
                        SetGridFieldValue(TableName, TableFieldName, text);
                    }
                }
            }
            return true;
        }
        public string GetGridFieldValue(string TableName, string FieldName)
        {
            string strValue = "";
            // The value comes from the current row only. It is converted with ToString, and quotes
            // are not escaped.
            Object Gridobj = InterfaceTable[TableName];
            AsapControl.Control.AmbitsFlexGrid Grid = null;
            if (Gridobj != null)
            {
                Globe.InterfaceTables tableobj = (Globe.InterfaceTables)Gridobj;
                if (tableobj.grid != null)
                {
                    Grid = tableobj.grid;
                    if (Grid.Cols.Contains(TableName + "." + FieldName) && Grid.Row >= Grid.Rows.Fixed)
                    {
                        if (Grid[Grid.Row, TableName + "." + FieldName] != null)
                        {
                            strValue = Grid[Grid.Row, TableName + "." + FieldName].ToString();
                        }
                    }
                }
            }
            else
            {

                // When the table is not in InterfaceTable, a grid registered in InterfaceObjects
                // under the table name is used instead.
                Grid = getAmbitsFlexGrid(TableName);
                if (Grid != null && Grid.Cols.Contains(TableName + "." + FieldName) && Grid.Row >= Grid.Rows.Fixed)
                {
                    if (Grid[Grid.Row, TableName + "." + FieldName] != null)
                    {
                        strValue = Grid[Grid.Row, TableName + "." + FieldName].ToString();
                    }
                }
            }
            // An empty Boolean cell is reported as "False", so callers always receive a parseable
            // boolean for such columns. For example, a never-ticked check column reads "False"
            // instead of "".
            if (Grid != null
                && Grid.Cols.Contains(TableName + "." + FieldName)
                && Grid.Row >= Grid.Rows.Fixed
                && Grid.Cols[TableName + "." + FieldName].DataType == typeof(Boolean)
                && string.IsNullOrEmpty(strValue))
            {
                strValue = "False";
            }

            return strValue;
        }
        public string GetGridFieldValue(string TableName, string FieldName, int iRow)
        {
            string strValue = "";
            // Reads the given row instead of the current one. The only bound check is Rows.Count >
            // iRow, so fixed header rows can also be read.
            Object Gridobj = InterfaceTable[TableName];
            if (Gridobj != null)
            {
                Globe.InterfaceTables tableobj = (Globe.InterfaceTables)Gridobj;
                if (tableobj.grid != null)
                {
                    AsapControl.Control.AmbitsFlexGrid Grid = tableobj.grid;
                    // For example, with 5 rows in total, iRow 4 is read while iRow 5 returns an
                    // empty string.
                    if (Grid.Cols.Contains(TableName + "." + FieldName) && Grid.Rows.Count > iRow)
                    {
                        if (Grid[iRow, TableName + "." + FieldName] != null)
                        {
                            strValue = Grid[iRow, TableName + "." + FieldName].ToString();
                        }
                    }
                }
            }
            else
            {
                AsapControl.Control.AmbitsFlexGrid Grid = getAmbitsFlexGrid(TableName);
                if (Grid != null && Grid.Cols.Contains(TableName + "." + FieldName) && Grid.Rows.Count > iRow)
                {
                    if (Grid[iRow, TableName + "." + FieldName] != null)
                    {
                        strValue = Grid[iRow, TableName + "." + FieldName].ToString();
                    }
                }
            }
            return strValue;
        }
        public string GetGridFieldValue(string TableFieldName)
        {
            string strValue = "";
            // The table prefix is split off and the full key is rebuilt for column lookup. Unlike
            // the two-argument overload, an empty Boolean cell stays "" here.
            string TableName = AsapPublic.Globe.GetFirstStr(ref TableFieldName, ".", true);
            TableFieldName = TableName + "." + TableFieldName;
            Object Gridobj = InterfaceTable[TableName];
            if (Gridobj != null)
            {
                Globe.InterfaceTables tableobj = (Globe.InterfaceTables)Gridobj;
                if (tableobj.grid != null)
                {
                    AsapControl.Control.AmbitsFlexGrid Grid = tableobj.grid;
                    // The current row must be a data row, otherwise an empty string comes back.
                    if (Grid.Cols.Contains(TableFieldName) && Grid.Row >= Grid.Rows.Fixed)
                    {
                        if (Grid[Grid.Row, TableFieldName] != null)
                        {
                            strValue = Grid[Grid.Row, TableFieldName].ToString();
                        }
                    }
                }
            }
            else
            {
                AsapControl.Control.AmbitsFlexGrid Grid = getAmbitsFlexGrid(TableName);
                if (Grid != null && Grid.Cols.Contains(TableFieldName) && Grid.Row >= Grid.Rows.Fixed)
                {
                    if (Grid[Grid.Row, TableFieldName] != null)
                    {
                        strValue = Grid[Grid.Row, TableFieldName].ToString();
                    }
                }
            }
            return strValue;
        }
        public AsapControl.Control.GridColumn GetGridColAttribite(string TableName, string FieldName)
        {
            // The default requires a current data row, so a grid with no selected data row yields
            // null even though the column exists.
            return GetGridColAttribite(TableName, FieldName, true);
        }
        public AsapControl.Control.GridColumn GetGridColAttribite(string TableName, string FieldName, bool EmptyDataIsNull)
        {
            AsapControl.Control.GridColumn GridCol = null;
            Object Gridobj = InterfaceTable[TableName];
            if (Gridobj != null)
            {
                Globe.InterfaceTables tableobj = (Globe.InterfaceTables)Gridobj;
                if (tableobj.grid != null)
                {
                    AsapControl.Control.AmbitsFlexGrid Grid = tableobj.grid;
                    // The condition reduces to: the column exists, and either EmptyDataIsNull is
                    // false or the current row is at or beyond Rows.Fixed.
                    if (Grid.Cols.Contains(TableName + "." + FieldName)
                        && (!EmptyDataIsNull
                        || (EmptyDataIsNull
                        && Grid.Row >= Grid.Rows.Fixed)))
                    {
                        GridCol = Grid.getGridColumn(TableName + "." + FieldName);
                    }
                }
            }
            else
            {
                AsapControl.Control.AmbitsFlexGrid Grid = getAmbitsFlexGrid(TableName);
                if (Grid != null)
                {
                    if (Grid.Cols.Contains(TableName + "." + FieldName))
                    {
                        // Same rule for a grid found by control name when InterfaceTable has no
                        // entry for the table.
                        if (!EmptyDataIsNull
                            || (EmptyDataIsNull
                            && Grid.Row >= Grid.Rows.Fixed))
                        {
                            GridCol = Grid.getGridColumn(TableName + "." + FieldName);
                        }
                    }
                }
            }
            return GridCol;
        }
        /// <summary>
        /// 缓存帮助数据增加一行
        /// </summary>
        /// <param name="HelpName"></param>
        /// <param name="hashtable"></param>
        /// <returns></returns>
        public bool AddCatchHelp(string HelpName, Hashtable hashtable)
        {
            // Rows are added only to help data that is already cached. Each hashtable key must be
            // a column name in the first table of the cached DataSet, otherwise the DataRow
            // indexer throws.
            if (m_IsCachHelpData && CachHelpData.ContainsKey(HelpName))
            {
                Globe.CatchDataSql reobj = CachHelpData[HelpName];       //name first RowFieldname

                DataSet Ds = reobj.Rs;
                // The new row follows the cached table's schema. Columns missing from the
                // hashtable keep their default values.
                DataRow newRow = Ds.Tables[0].NewRow();
                //赋值
                foreach (DictionaryEntry dic in hashtable)
                {
                    newRow[dic.Key.ToString()] = dic.Value;
                }
                Ds.Tables[0].Rows.Add(newRow);
                reobj.Rs = Ds;
                // The DataSet and the entry are written back, so the dictionary holds the updated
                // data even if Globe.CatchDataSql is a value type.
                CachHelpData[HelpName] = reobj;

                return true;
            }
            // False means nothing was added, either because caching is off or because the name was
            // never cached.
            return false;

        }
        /// <summary>
        /// 为控件设置默认值
        /// </summary>
        /// <param name="newObject"></param>
        public void SetDefaultHeadCtrlValue(Object newObject)
        {
            // A null argument does nothing. Otherwise picture controls are cleared, and controls
            // implementing IBase have their key value reset and their configured default applied.
            if (newObject == null)
            {
                return;
            }
            // This runs before the IBase check, so a picture control is cleared even if it does
            // not implement IBase.
            if (newObject is AsapControl.Control.AmbitsImage)
            {
                (newObject as AsapControl.Control.AmbitsImage).ClearPicture();
            }
            if (newObject is AsapControl.ControlInterface.IBase)
            {
                AsapControl.ControlInterface.IBase propobject = newObject as AsapControl.ControlInterface.IBase;
                // Clearing PkeyValue detaches the control from any previously loaded record before
                // the default is applied.
                propobject.PkeyValue = "";
                // A null result means no default is configured. A value starting with '@' is
                // resolved through GetSysFunction, and anything else is used literally.
                string strDefaultValue = GetControlDefaultValue(propobject.DefaultValue);

                if (newObject is AsapControl.Control.AmbitsCheckBox)
                {
                    // No default unticks the box. A default that is not a boolean string leaves
                    // the current state unchanged.
                    if (strDefaultValue == null)
                    {
                        (newObject as AsapControl.Control.AmbitsCheckBox).Checked = false;
                    }
                    else if (AsapPublic.Globe.IsBoolean(strDefaultValue))
                    {
                        (newObject as AsapControl.Control.AmbitsCheckBox).Checked = Convert.ToBoolean(strDefaultValue);
                    }
                }
                else if (newObject is AsapControl.Control.AmbitsComboBox)
                {
                    // With no default, the combo searches for an empty value, which typically
                    // clears the selection through the fallbacks below.
                    if (strDefaultValue == null)
                    {
                        strDefaultValue = string.Empty;
                    }
                    //添加值查询是否有值
                    bool IsFind = (newObject as AsapControl.Control.AmbitsComboBox).FindByValue(strDefaultValue);
                    if (!IsFind)
                    {
                        // After a value search fails, the display text is tried. If both fail,
                        // SelectedIndex -1 leaves the combo with no selection.
                        IsFind = (newObject as AsapControl.Control.AmbitsComboBox).FindByText(strDefaultValue);
                        if (!IsFind)
                        {
                            (newObject as AsapControl.Control.AmbitsComboBox).SelectedIndex = -1;
                        }
                    }
                }
                else if (newObject is AsapControl.Control.AmbitsDateTime)
                {
                    if (strDefaultValue == null)
                    {
                        // With no default, DateType is assigned its own current value, so any work
                        // its setter does runs again without changing the type.
                        string newtype = (newObject as AsapControl.Control.AmbitsDateTime).DateType;//有改过默认值的时候。没值的时候不需要改
                        (newObject as AsapControl.Control.AmbitsDateTime).DateType = newtype;
                    }
                    else
                    {
                        string value = AsapPublic.Globe.getDate((newObject as AsapControl.Control.AmbitsDateTime).DateType, strDefaultValue);
                        // An empty normalised date leaves the control as it is. The return ends
                        // the method, and nothing follows this branch anyway.
                        if (value == null || value == "")
                            return;
                        (newObject as AsapControl.Control.AmbitsDateTime).Text = value;
                    }

                }
                else if (newObject is AsapControl.Control.AmbitsTextBox)
                {
                    if (strDefaultValue == null)
                    {
                        (newObject as AsapControl.Control.AmbitsTextBox).Text = "";
                    }
                    else
                    {
                        (newObject as AsapControl.Control.AmbitsTextBox).Text = strDefaultValue;
                    }
                }
                else if (newObject is AsapControl.Control.AmbitsRichTextBox)
                {
                    if (strDefaultValue == null)
                    {
                        (newObject as AsapControl.Control.AmbitsRichTextBox).Text = "";
                    }
                    else
                    {
                        (newObject as AsapControl.Control.AmbitsRichTextBox).Text = strDefaultValue;
                    }
                }
                else if (newObject is AsapControl.Control.AmbitsGroupRadio)
                {

                }
                else
                {
                    (newObject as Control).Text = "";
                }
            }
        }
        /// <summary>
        /// 设置控件的值
        /// </summary>
        /// <param name="TableName">表名</param>
        /// <param name="FieldName">字段名</param>
        /// <param name="text">控件值</param>
        public bool SetFieldValue(string TableName, string FieldName, string text)
        {
            // A header control under "Table.Field" gets the value directly. Otherwise the value
            // goes to the current row of the table's grid. The result is true in every case.
            Object Sender = null;
            Sender = GetControl(TableName, FieldName);
            if (Sender is Control)
            {
                SetHeadFieldValue(Sender, text);
            }
            else
            {
                // On the grid path, missing tables, grids or columns are ignored, so writing to an
                // unknown field has no effect.
                SetGridFieldValue(TableName, FieldName, text);
            }
            return true;
        }
        /// <summary>
        /// 设置控件的值
        /// </summary>
        /// <param name="TableFieldName">表名+'.'+字段名</param>
        /// <param name="text">控件值</param>
        public bool SetFieldValue(string TableFieldName, string text)
        {
            Object Sender = null;
            string strFieldName = TableFieldName;
            string strTableName = "", strField = "";
            strTableName = AsapPublic.Globe.GetFirstStr(ref strFieldName, ".", true);
            strField = strFieldName;

            // The composed key is split into table and field first, then the same header-or-grid
            // routing as the two-argument overload follows.
            Sender = GetControl(strTableName, strField);
            if (Sender is Control)
            {
                SetHeadFieldValue(Sender, text);
            }
            else
            {
                SetGridFieldValue(strTableName, strField, text);
            }
            return true;
        }
        public string GetFieldValue(string TableName, string FieldName)
        {
            Object Sender = null;

            Sender = GetControl(TableName, FieldName);
            if (Sender is Control)
            {
                // Header values come back with single quotes doubled, because the object overload
                // escapes them. Grid values on the other path are returned raw.
                return GetHeadFieldValue(Sender);
            }
            else
            {
                // Grid values come from the current row, and a Boolean column reads "False" when
                // it is empty.
                return GetGridFieldValue(TableName, FieldName);
            }
        }
        public string GetFieldValue(string TableFieldName)
        {
            Object Sender = null;
            string strFieldName = TableFieldName;
            string strTableName = "", strField = "";
            strTableName = AsapPublic.Globe.GetFirstStr(ref strFieldName, ".", true);
            strField = strFieldName;
            Sender = GetControl(strTableName, strField);
            if (Sender is Control)
            {
                return GetHeadFieldValue(Sender);
            }
            else
            {
                return GetGridFieldValue(strTableName, strField);
            }
        }
        public string GetFieldValue(string TableFieldName, int Row)
        {
            Object Sender = null;
            string strFieldName = TableFieldName;
            string strTableName = "", strField = "";
            strTableName = AsapPublic.Globe.GetFirstStr(ref strFieldName, ".", true);
            strField = strFieldName;
            // Only the exact "Table.Field" key is tried for the header control.
            Sender = GetControl(strTableName, strField);
            if (Sender is Control)
            {
                return GetHeadFieldValue(Sender);
            }
            else
            {
                // Row is used only for grid fields. A header control ignores it and returns its
                // single value.
                return GetGridFieldValue(strTableName, strField, Row);
            }
        }
        public AsapControl.ControlInterface.IBase GetIBase(string TableName, string FieldName)
        {
            AsapControl.Control.GridColumn GridCol = null;
            Object Sender = null;
            // A header control implementing IBase takes priority. Grid column metadata is
            // consulted only when no such control exists.
            Sender = GetControl(TableName, FieldName);
            if (Sender is Control && Sender is AsapControl.ControlInterface.IBase)
            {
                return Sender as AsapControl.ControlInterface.IBase;
            }

            // Uses the default EmptyDataIsNull of true, so grid metadata is found only while the
            // grid has a current data row. ReplacePara relies on this to decide whether a
            // placeholder can be resolved.
            GridCol = GetGridColAttribite(TableName, FieldName);
            if (GridCol != null)
            {
                return GridCol as AsapControl.ControlInterface.IBase;
            }
            return null;
        }
        public string GetSysFunctionValue(string SysFunctionName)
        {
            // Square brackets are stripped, so "[@Sys_UserID]" becomes "@Sys_UserID" before
            // GetSysFunction removes the '@'.
            SysFunctionName = SysFunctionName.Replace("[", "");
            SysFunctionName = SysFunctionName.Replace("]", "");
            string strValue = "";
            strValue = GetSysFunction(SysFunctionName);
            return strValue;
        }

        /// <summary>
        /// 求出系统函数值
        /// </summary>
        /// <param name="SysFunctionName">系统函数（不再系统中维护完整的需要）</param>
        /// <returns></returns>
        public static string GetSysFunction(string SysFunctionName)
        {
            return GetSysFunction(SysFunctionName, false);
        }
        public static string GetSysFunction(string SysFunctionName, bool CaseSensitive)
        {
            // Every '@' is removed, not only a leading one, so "@Sys_DeptID" and "Sys_DeptID"
            // resolve the same way.
            SysFunctionName = SysFunctionName.Replace("@", "");
            string strValue = "";
            string SysFunctionName_L = SysFunctionName.ToLower();
            // Without CaseSensitive, a name also matches by its lowercase form, so "SYS_USERNAME"
            // finds the user name. A name that matches none of the branches yields an empty
            // string.
            if (SysFunctionName == "Sys_UserName" || (!CaseSensitive && SysFunctionName_L == "sys_username"))
            {
                strValue = SysFunction.Sys_UserName;
            }
            else if (SysFunctionName == "Sys_UserID" || (!CaseSensitive && SysFunctionName_L == "sys_userid"))
            {
                strValue = SysFunction.Sys_UserID;
            }
            else if (SysFunctionName == "Sys_ServerDate" || (!CaseSensitive && SysFunctionName_L == "sys_serverdate"))
            {
                strValue = SysFunction.Sys_ServerDate;
            }
            else if (SysFunctionName == "Sys_ServerDateTime" || (!CaseSensitive && SysFunctionName_L == "sys_serverdatetime"))
            {
                strValue = SysFunction.Sys_ServerDateTime;
            }
            else if (SysFunctionName == "Sys_ServerTime" || (!CaseSensitive && SysFunctionName_L == "sys_servertime"))
            {
                strValue = SysFunction.Sys_ServerTime;
            }
            else if (SysFunctionName == "Sys_AccMonth" || (!CaseSensitive && SysFunctionName_L == "sys_accmonth"))
            {
                strValue = Convert.ToString(SysFunction.Sys_AccMonth);
            }
            else if (SysFunctionName == "Sys_AccYear" || (!CaseSensitive && SysFunctionName_L == "sys_accyear"))
            {
                strValue = Convert.ToString(SysFunction.Sys_AccYear);
            }
            else if (SysFunctionName == "Sys_CompanyID" || (!CaseSensitive && SysFunctionName_L == "sys_companyid"))
            {
                strValue = SysFunction.Sys_CompanyID;
            }
            else if (SysFunctionName == "Sys_CompanyCode" || (!CaseSensitive && SysFunctionName_L == "sys_companycode"))
            {
                strValue = SysFunction.Sys_CompanyCode;
            }
            else if (SysFunctionName == "Sys_CompanyName" || (!CaseSensitive && SysFunctionName_L == "sys_companyname"))
            {
                strValue = SysFunction.Sys_CompanyName;
            }
            else if (SysFunctionName == "Sys_DBServer" || (!CaseSensitive && SysFunctionName_L == "sys_dbserver"))
            {
                strValue = SysFunction.Sys_DBServer;
            }
            else if (SysFunctionName == "Sys_DeptID" || (!CaseSensitive && SysFunctionName_L == "sys_deptid"))
            {
                strValue = SysFunction.Sys_DeptID;
            }
            else if (SysFunctionName == "Sys_DeptCode" || (!CaseSensitive && SysFunctionName_L == "sys_deptcode"))
            {
                strValue = SysFunction.Sys_DeptCode;
            }
            else if (SysFunctionName == "Sys_DeptName" || (!CaseSensitive && SysFunctionName_L == "sys_deptname"))
            {
                strValue = SysFunction.Sys_DeptName;
            }
            else if (SysFunctionName == "Sys_IpAddress" || (!CaseSensitive && SysFunctionName_L == "sys_ipaddress"))
            {
                strValue = SysFunction.Sys_IpAddress;
            }
            else if (SysFunctionName == "Sys_LocalName" || (!CaseSensitive && SysFunctionName_L == "sys_localname"))
            {
                strValue = SysFunction.Sys_LocalName;
            }
            return strValue;
        }
        //求出控件的值
        public string GetControlDefaultValue(string strValue)
        {
            // Null and empty both return null, which SetDefaultHeadCtrlValue treats as "no
            // default". The Substring below is reached only for non-empty text.
            if (strValue == null || strValue == "")
            {
                return null;
            }
            //求出系统是否为系统函数
            if (strValue.Substring(0, 1) == "@")
            {
                // Only a leading '@' marks a system function. Text with '@' elsewhere is returned
                // unchanged.
                return GetSysFunction(strValue);
            }
            return strValue;
        }
        public string ReplacePara(string wsSQL)
        {
            // A GridRow of -1 means placeholders are filled from header controls, or from the
            // current grid row for grid fields.
            return ReplacePara(wsSQL, -1);
        }
        public string ReplacePara(string wsSQL, int GridRow)
        {
            // Public callers always get quoted substitution for values that are neither decimal
            // nor boolean.
            return ReplacePara(wsSQL, GridRow, true);
        }
        private string ReplacePara(string wsSQL, int GridRow, bool IsChar)
        {
            string strValue = "";
            string strwsSQL = "";
            string strNewwsSQL = "";
            string strTemp = "";
            string strFieldValue = "";
            string strFieldType = null;
            string strJudgeKeyWord_L = null;
            string strSelWay = "";
            string strFieldName = "";
            AsapControl.ControlInterface.IBase propobject = null;

            // System placeholders {@...} are expanded first, so the field loop below never sees
            // them as table fields.
            strwsSQL = ReplaceSysFunction(wsSQL, IsChar);
            strValue = strwsSQL;
            //将剩余的{}语句进行赋值
            strTemp = strwsSQL;
            strNewwsSQL = strwsSQL;
            // The loop ends only when GetChildString has consumed strTemp. Each pass handles the
            // next {...} group.
            while (strTemp.Length > 0)
            {
                strwsSQL = AsapPublic.Globe.GetChildString(ref strTemp, "{", "}", true, true);
                strFieldName = strwsSQL;
                if (strwsSQL != null && strwsSQL != "")
                {
                    // The copy in strFieldName is split, so strwsSQL still holds the full
                    // placeholder text used in Replace below.
                    string strTableName = AsapPublic.Globe.GetFirstStr(ref strFieldName, ".", true);
                    string strField = strFieldName;
                    propobject = GetIBase(strTableName, strField);
                    // A placeholder that resolves to neither a header IBase control nor grid
                    // column metadata is left in the text unchanged.
                    if (propobject != null)
                    {
                        //只将替换的东西赋值
                        if (GridRow == -1)
                        {
                            // Header control values are already escaped by GetHeadFieldValue, so
                            // only grid values are escaped here. This prevents doubled quotes from
                            // being escaped twice.
                            strFieldValue = GetFieldValue(strTableName, strField);
                            if (!(GetControl(strTableName, strField) is Control))
                            {
                                strFieldValue = strFieldValue.Replace("'", "''");
                            }
                        }
                        else
                        {
                            // With an explicit row, values always come from the grid and are
                            // escaped here.
                            strFieldValue = GetGridFieldValue(strTableName, strField, GridRow).Replace("'", "''");
                        }
                        strFieldType = propobject.DataType;
                        // Takes the text in front of this placeholder, so the keyword just before
                        // it can be examined.
                        strSelWay = AsapPublic.Globe.GetFirstStr(ref strNewwsSQL, "{" + strwsSQL + "}", false);
                        if (strSelWay != null && strSelWay != "" && strSelWay.Length > 4)
                        {
                            strSelWay = strSelWay.Trim();
                            // The last four characters of the preceding text, after trimming, are
                            // taken as the comparison keyword. There must be more than four
                            // characters before trimming.
                            strJudgeKeyWord_L = strSelWay.Substring(strSelWay.Length - 4, 4);
                        }
                        if (strJudgeKeyWord_L != null && strJudgeKeyWord_L != "") //代表的是like
                        {
                            strJudgeKeyWord_L = strJudgeKeyWord_L.ToLower();
                            if (strJudgeKeyWord_L == "like")
                            {
                                // For a LIKE comparison the value is wrapped for a contains-match.
                                // For example, "name like {T.Name}" with the value ab becomes
                                // "name like '%ab%'".
                                strFieldValue = "%" + strFieldValue + "%";
                            }
                        }
                        // The search text is reset to the method's input before the next
                        // placeholder is located.
                        strNewwsSQL = wsSQL;
                        //格式化数据类型
                        switch (strFieldType)
                        {
                            case "System.Decimal":
                                strValue = strValue.Replace("{" + strwsSQL + "}", strFieldValue);
                                break;
                            case "System.Boolean":
                                // Booleans become the SQL bit literals 1 and 0. Any text other
                                // than "true", ignoring case, gives 0.
                                if (strFieldValue.ToLower() == "true")
                                {
                                    strFieldValue = "1";
                                }
                                else
                                {
                                    strFieldValue = "0";
                                }
                                strValue = strValue.Replace("{" + strwsSQL + "}", strFieldValue);
                                break;
                            // Binary fields cannot be inlined into SQL. An error message is shown
                            // and the whole result becomes an empty string.
                            case "System.Byte[]":
                                System.Windows.Forms.MessageBox.Show(AsapLanguage.Globe.GetRunCaption(5161) + "'" + strwsSQL + "'" + AsapLanguage.Globe.GetRunCaption(5171), AsapLanguage.Globe.GetRunCaption(721), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return "";
                            default:
                                // Other types, including strings and dates, are quoted when IsChar
                                // is set. Replace substitutes every occurrence of the same
                                // placeholder at once.
                                if (IsChar)
                                    strValue = strValue.Replace("{" + strwsSQL + "}", "'" + strFieldValue + "'");
                                else
                                    strValue = strValue.Replace("{" + strwsSQL + "}", strFieldValue);
                                break;
                        }
                    }
                }
            }
            return strValue;
        }
        public string ExecCalcExpressSql(string InSql)
        {
            string strValue = "";
            string strwsSQL = "";
            string strMsg = "";
            strwsSQL = InSql;
            strValue = ReplacePara(strwsSQL);
            try
            {
                // Placeholders have already been filled from the current header or grid values.
                // The first column of the first row of the result is taken as the value.
                DataSet dsRet = AsapPublic.Globe.AdoCn.ExecSqlForDataSet(strValue, out strMsg);
                strValue = Convert.ToString(dsRet.Tables[0].Rows[0][0]);
                // A non-null message from the data layer yields "0", even though the cell was read
                // above.
                if (strMsg != null)
                {
                    return "0";
                }
            }
            catch (Exception Exc)
            {
                // Any exception, including an empty result set where Rows[0] does not exist, shows
                // a message box and returns "0" so numeric callers can continue.
                MessageBox.Show(Exc.Message, AsapLanguage.Globe.GetRunCaption(721), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return "0";
            }
            return strValue;
        }
        //执行SQL(用于默认值和计算用)
        public string ExecExpressSql(string wsSQL)
        {
            string strValue = "";
            string strMsg = "";
            try
            {
                // Unlike ExecCalcExpressSql, no placeholder replacement happens here, so the SQL
                // must already be complete.
                DataSet dsRet = AsapPublic.Globe.AdoCn.ExecSqlForDataSet(wsSQL, out strMsg);
                strValue = Convert.ToString(dsRet.Tables[0].Rows[0][0]);
            }
            catch (Exception Exc)
            {
                // On failure a message box is shown and an empty string is returned, not "0".
                MessageBox.Show(Exc.Message, AsapLanguage.Globe.GetRunCaption(721), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return "";
            }
            return strValue;
        }
        //计算表达式的值
        public string CacuExpressString(string CacuExpress, int GridRow)
        {
            string strCacuExpress = CacuExpress;
            string strSqlExpress = "";	//SQL语句		
            // Null or empty input returns an empty string. Otherwise the stages run in a fixed
            // order, and each stage works on the previous stage's output: system functions, then
            // <Sql>, then <DefineSql>, then <DllFunction>, then <Cacu>.
            if (strCacuExpress != ""
                && strCacuExpress != null)
            {
                //求出系统函数的值=。
                strSqlExpress = ReplaceSysFunction(strCacuExpress); //替换系统函数的值
                //处理语句30优先 Sql
                strSqlExpress = DealSqlExpress(strSqlExpress, GridRow);
                //处理语句29优先 DefineSql
                strSqlExpress = DealCacuSqlExpress(strSqlExpress, GridRow);
                //处理语句28优先 DllFunction
                strSqlExpress = DealDllExpress(strSqlExpress, GridRow);
                //处理语句
                strSqlExpress = DealCacuExpress(strSqlExpress, GridRow);
            }
            return strSqlExpress;
        }
        /// <summary>
        /// 系统替换替换
        /// </summary>
        /// <param name="wsSQL"></param>
        /// <returns></returns>
        public static string ReplaceSysFunction(string wsSQL)
        {
            // The public form always quotes system values, because they are usually spliced into
            // SQL as strings.
            return ReplaceSysFunction(wsSQL, true);
        }
        private static string ReplaceSysFunction(string wsSQL, bool IsChar)
        {
            string strNewwsSQL = wsSQL;
            string strTemp = wsSQL;
            string strwsSQL = "";
            string strSysValue = "";
            //(@Sys_UserName,@Sys_UserID)
            //求出系统函数的值
            while (strTemp.Length > 0)
            {
                // Finds each "{@name}" group. The loop relies on GetChildString shortening strTemp
                // until it is empty.
                strwsSQL = AsapPublic.Globe.GetChildString(ref strTemp, "{@", "}", true, true);
                if (strwsSQL != null && strwsSQL != "")
                {
                    // An unknown name gives an empty value. With quoting, "{@Unknown}" becomes ''.
                    // Replace updates every copy of the same placeholder in one step.
                    strSysValue = GetSysFunction("@" + strwsSQL);
                    if (IsChar)
                        strNewwsSQL = strNewwsSQL.Replace("{@" + strwsSQL + "}", "'" + strSysValue + "'");
                    else
                        strNewwsSQL = strNewwsSQL.Replace("{@" + strwsSQL + "}", strSysValue);
                }
            }
            return strNewwsSQL;
        }
        //计算SQL(用于计算)
        public string DealSqlExpress(string Express, int GridRow)
        {
            return DealSqlExpress(Express, GridRow, true);
        }
        public string DealSqlExpress(string Express, int GridRow, bool IsAddChar)
        {
            string wsSQL = "";
            string wsGetSql = "";
            string strwsSQL;
            string strTemp;
            string strReValue;

            if (Express == "" || Express == null)
            {
                return "";
            }
            //执行sql语句之前首先执行{}
            Express = ReplacePara(Express, GridRow, true);
            // Field placeholders are filled, and quoted, before any <Sql> block runs, so the
            // embedded queries see current values.
            strwsSQL = Express;
            strTemp = strwsSQL;
            strReValue = "";
            while (strTemp.Length > 0)
            {
                // Extracts the text between <Sql> and </Sql>. Each block is run separately and
                // replaced by its result.
                wsSQL = AsapPublic.Globe.GetChildString(ref strTemp, "<Sql>", "</Sql>", true, true);
                if (wsSQL != null && wsSQL != "")
                {
                    //执行SQL															
                    wsGetSql = wsSQL;
                    // Line breaks become spaces so a query written over several lines runs as one
                    // statement. The Replace below still matches the untouched original block
                    // text.
                    wsGetSql = wsGetSql.Replace("\r\n", " ").Trim();
                    // A failing or empty query comes back as "0" from ExecCalcExpressSql instead
                    // of stopping the expression.
                    strReValue = ExecCalcExpressSql(wsGetSql);
                    // For example, "<Sql>select count(*) from T</Sql>+1" becomes "'5'+1" when the
                    // count is 5 and IsAddChar is true.
                    if (IsAddChar)
                        Express = Express.Replace("<Sql>" + wsSQL + "</Sql>", "'" + strReValue + "'");
                    else
                        Express = Express.Replace("<Sql>" + wsSQL + "</Sql>", strReValue);
                }
            }
            return Express;
        }
        public string DealCacuSqlExpress(string Express, int GridRow)
        {
            string strMsg = null;
            int intDecimalDigits = 0;
            string strSQL;
            DataSet dsReData;
            string CacuValue = "";//处理过的计算语句
            string CacuExpress = Express;
            string strTemp = Express;
            string strwsSQL = "";
            string strFValue = "";
            // Null or empty input returns "" without querying anything.
            if (CacuExpress == "" || CacuExpress == null)
            {
                return "";
            }
            while (strTemp.Length > 0)
            {
                // Each <DefineSql>name</DefineSql> names a row in System_CacuExpression whose
                // CacuContent holds the SQL to run.
                strwsSQL = AsapPublic.Globe.GetChildString(ref strTemp, "<DefineSql>", "</DefineSql>", true, true);
                if (strwsSQL != null && strwsSQL != "")
                {
                    // Single quotes in the name are doubled so the name fits inside the SQL string
                    // literal.
                    strSQL = "select CacuContent,DecimalDigits from System_CacuExpression where CacuName='" + strwsSQL.Replace("'", "''") + "'";
                    dsReData = AsapPublic.Globe.AdoCn.ExecSqlForDataSet(strSQL, out strMsg);
                    // A null message means the query succeeded. The name must then match a row,
                    // because Rows[0] is read without a count check and an unknown name throws to
                    // the caller.
                    if (strMsg == null)
                    {
                        CacuValue = Convert.ToString(dsReData.Tables[0].Rows[0]["CacuContent"]);
                        intDecimalDigits = Convert.ToInt32(dsReData.Tables[0].Rows[0]["DecimalDigits"]);
                        // Line breaks are flattened before the field placeholders are filled for
                        // the given GridRow.
                        CacuValue = CacuValue.Replace("\r\n", " ").Trim();
                        CacuValue = ReplacePara(CacuValue, GridRow);
                        strFValue = ExecCalcExpressSql(CacuValue);
                        // An empty query result is treated as 0, so the decimal conversion below
                        // never sees "".
                        if (strFValue == "")
                        {
                            strFValue = "0";
                        }
                        // A fresh NumberFormatInfo uses '.' as the decimal separator. The "F"
                        // format with no precision specifier takes NumberDecimalDigits. For
                        // example, 3.14159 with 2 digits gives 3.14, and 0 gives 0.00.
                        NumberFormatInfo format = new NumberFormatInfo();
                        format.NumberDecimalDigits = intDecimalDigits;
                        // The formatted value replaces the tag, wrapped in single quotes.
                        CacuExpress = CacuExpress.Replace("<DefineSql>" + strwsSQL + "</DefineSql>", "'" + Convert.ToDecimal(strFValue).ToString("F", format) + "'");
                    }
                }
            }
            return CacuExpress;
        }
        public string DealDllExpress(string Expression, int GridRow)
        {
            string strMsg = null;
            Assembly FileAssembly;
            DataSet dsReData;
            string CacuExpress = Expression;
            string strTemp = Expression;
            string strDllFunction = "";
            // Null or empty input returns "" without any database lookup.
            if (CacuExpress == "" || CacuExpress == null)
            {
                return "";
            }
            while (strTemp.Length > 0)
            {
                // Each <DllFunction>name</DllFunction> names a System_CacuExpression row
                // describing an assembly, class, method and parameter list to invoke.
                strDllFunction = AsapPublic.Globe.GetChildString(ref strTemp, "<DllFunction>", "</DllFunction>", true, true);
                if (strDllFunction != null && strDllFunction != "")
                {
                    // The name is quote-escaped. The row must exist, because Rows[0] is read
                    // directly and an unknown name throws to the caller.
                    string strSelect = "select * from System_CacuExpression where CacuName='" + strDllFunction.Replace("'", "''") + "'";
                    dsReData = AsapPublic.Globe.AdoCn.ExecSqlForDataSet(strSelect, out strMsg);
                    if (strMsg == null)
                    {
                        string strDLLName = Convert.ToString(dsReData.Tables[0].Rows[0]["DllName"]);
                        string strClassName = Convert.ToString(dsReData.Tables[0].Rows[0]["ClassName"]);
                        string strFunctionMethodName = Convert.ToString(dsReData.Tables[0].Rows[0]["FunctionName"]);
                        int intDecimalDigits = Convert.ToInt32(dsReData.Tables[0].Rows[0]["DecimalDigits"]);
                        // Parameters are separated by '|', and each one is "value,type,kind". An
                        // example is "Orders.Qty,System.Decimal,1|@Sys_UserID,System.String,2".
                        string[] paramList = Convert.ToString(dsReData.Tables[0].Rows[0]["ParameterList"]).Split('|');//获取函数的属性值
                        try
                        {
                            // The assembly is looked for only in the application's startup folder.
                            // If the file is missing, the tag stays in the expression unchanged
                            // and no message is shown.
                            if (File.Exists(Path.Combine(Application.StartupPath, strDLLName)))
                            {
                                FileAssembly = Assembly.LoadFile(Path.Combine(Application.StartupPath, strDLLName));
                                // The class needs a public parameterless constructor for
                                // CreateInstance. A null type or a failed construction ends in the
                                // catch below.
                                Type FileType = FileAssembly.GetType(strClassName);
                                object obj = Activator.CreateInstance(FileType);
                                //copy parame to arr
                                ArrayList arrParam = new ArrayList();
                                // An empty ParameterList invokes the method with no arguments.
                                if (Convert.ToString(dsReData.Tables[0].Rows[0]["ParameterList"]) != "")
                                {
                                    foreach (string Param in paramList)
                                    {
                                        string[] Pobj = Param.Split(',');
                                        // The third element selects how the value is obtained.
                                        // Other kinds add no argument, and an entry with fewer
                                        // than three parts throws into the catch.
                                        switch (Pobj[2])
                                        {
                                            case "0":
                                                //Pobj[0]是参数名称
                                                //Pobj[1]是参数类型
                                                //Pobj[2] = 0,1,2是不同参数类型的条件
                                                setParameValue(Pobj[1], Pobj[0], arrParam);
                                                break;
                                            case "1":
                                                //直接替换
                                                string[] arrpvalue = Pobj[0].Split('.');
                                                string Pvalue = "";
                                                // Kind 1 expects "Table.Field" in the first element.
                                                // A value without a dot makes the index below throw,
                                                // and the tag becomes "0".
                                                string TableNameP = arrpvalue[0];
                                                string FieldNameP = arrpvalue[1];
                                                // Header values are read unescaped, because they are
                                                // passed as arguments instead of being spliced into
                                                // SQL. Grid values come from the given row.
                                                if (GridRow == -1)
                                                {
                                                    Pvalue = GetHeadFieldValue(TableNameP + "." + FieldNameP, false);
                                                }
                                                else
                                                {
                                                    Pvalue = GetGridFieldValue(TableNameP, FieldNameP, GridRow);
                                                }
                                                setParameValue(Pobj[1], Pvalue, arrParam);
                                                break;
                                            case "2":
                                                // Kind 2 resolves a system function such as
                                                // "@Sys_UserID" or "[@Sys_UserID]".
                                                setParameValue(Pobj[1], GetSysFunctionValue(Pobj[0]), arrParam);
                                                break;
                                        }
                                    }
                                }
                                // The method is bound by name and by the runtime types of the
                                // collected arguments. The result must be convertible to decimal.
                                decimal decFValue = Convert.ToDecimal(FileType.InvokeMember(strFunctionMethodName,
                                    BindingFlags.InvokeMethod,
                                    null,
                                    obj,
                                    arrParam.ToArray()));
                                // Formatting works as in DealCacuSqlExpress: "F" with
                                // DecimalDigits, using '.' as the separator, and the result is
                                // quoted in the expression.
                                NumberFormatInfo format = new NumberFormatInfo();
                                format.NumberDecimalDigits = intDecimalDigits;
                                CacuExpress = CacuExpress.Replace("<DllFunction>" + strDllFunction + "</DllFunction>", "'" + decFValue.ToString("F", format) + "'");
                            }
                        }
                        catch (Exception Exc)
                        {
                            // Any failure replaces the tag with an unquoted 0 and shows the
                            // exception message. Processing then continues with the next tag.
                            CacuExpress = CacuExpress.Replace("<DllFunction>" + strDllFunction + "</DllFunction>", "0");
                            MessageBox.Show(Exc.Message + "cyd1");
                        }
                    }
                }
            }
            return CacuExpress;
        }
        private void setParameValue(string parameType, string parameValue, ArrayList parameArray)
        {
            // The string is converted to the named parameter type and appended. Type names not
            // listed add nothing, so later arguments move up one position.
            switch (parameType)
            {
                case "System.Object":
                    parameArray.Add(parameValue);
                    break;
                // Int16 and Int64 parameters also receive an Int32 value. Non-numeric text is
                // skipped instead of converted.
                case "System.Int32":
                case "System.Int16":
                case "System.Int64":
                    // Text rejected by IsNumber adds no argument, so the arguments no longer line
                    // up with the method's signature.
                    if (AsapPublic.Globe.IsNumber(parameValue))
                        parameArray.Add(Convert.ToInt32(parameValue));
                    break;
                case "System.Decimal":
                    if (AsapPublic.Globe.IsNumber(parameValue))
                        parameArray.Add(Convert.ToDecimal(parameValue));
                    break;
                case "System.Double":
                    if (AsapPublic.Globe.IsNumber(parameValue))
                        parameArray.Add(Convert.ToDouble(parameValue));
                    break;
                case "System.Single":
                    if (AsapPublic.Globe.IsNumber(parameValue))
                        parameArray.Add(Convert.ToSingle(parameValue));
                    break;
                case "System.String":
                    parameArray.Add(parameValue);
                    break;
                // Convert.ToChar on a string needs exactly one character, otherwise it throws to
                // DealDllExpress's catch.
                case "System.Char":
                    parameArray.Add(Convert.ToChar(parameValue));
                    break;
                case "System.Boolean":
                    if (AsapPublic.Globe.IsBoolean(parameValue))
                        parameArray.Add(Convert.ToBoolean(parameValue));
                    break;
                case "System.DateTime":
                    // The date is parsed with the current culture's rules. Unparseable text throws
                    // to DealDllExpress's catch.
                    parameArray.Add(Convert.ToDateTime(parameValue));
                    break;
            }
        }
        public string DealCacuExpress(string Expression, int GridRow)
        {
            string strMsg = null;
            int intDecimalDigits = 0;
            string strSQL;
            DataSet dsReData;
            string CacuValue = "";//处理过的计算语句
            string CacuExpress = Expression;
            string strTemp = Expression;
            string strwsSQL = "";
            string strFValue = "";
            // Null or empty input returns "" without any lookup.
            if (CacuExpress == "" || CacuExpress == null)
            {
                return "";
            }
            string[] arrCacu;
            while (strTemp.Length > 0)
            {
                // Each <Cacu>name</Cacu> names a System_CacuExpression row whose CacuContent is an
                // arithmetic formula over Table.Field operands.
                strwsSQL = AsapPublic.Globe.GetChildString(ref strTemp, "<Cacu>", "</Cacu>", true, true);
                if (strwsSQL != null && strwsSQL != "")
                {
                    strSQL = "select CacuContent,DecimalDigits from System_CacuExpression where CacuName='" + strwsSQL.Replace("'", "''") + "'";
                    dsReData = AsapPublic.Globe.AdoCn.ExecSqlForDataSet(strSQL, out strMsg);
                    if (strMsg == null)
                    {
                        CacuValue = Convert.ToString(dsReData.Tables[0].Rows[0]["CacuContent"]);
                        intDecimalDigits = Convert.ToInt32(dsReData.Tables[0].Rows[0]["DecimalDigits"]);
                        // System functions and nested <DefineSql> tags inside the formula are
                        // expanded before field operands are substituted.
                        CacuValue = ReplaceSysFunction(CacuValue);
                        CacuValue = DealCacuSqlExpress(CacuValue, GridRow);
                        // Line breaks become spaces so that operands split cleanly below.
                        CacuValue = CacuValue.Replace("\r\n", " ").Trim();
                        // Operators, braces and brackets act as separators. For example,
                        // "T.Price*(T.Qty+1)" splits into T.Price, T.Qty and 1, plus empty pieces
                        // that are skipped.
                        arrCacu = CacuValue.Split("+-*/{}()[]".ToCharArray());
                        for (int z = 0; z < arrCacu.Length; z++)
                        {
                            // A piece counts as a field reference only if it is not a number and
                            // contains a dot. So 1.5 stays a literal, and a bare name without a
                            // dot is left as it is.
                            if (arrCacu[z].Trim() != "")
                                if (!AsapPublic.Globe.IsNumber(arrCacu[z].Trim()) && arrCacu[z].Trim().IndexOf(".") != -1)
                                {
                                    // The first dot separates table from field, as in the other
                                    // split calls.
                                    string AFieldName = arrCacu[z].Trim();
                                    string ParaTableName = AsapPublic.Globe.GetFirstStr(ref AFieldName, ".", true);
                                    string ParaFieldName = AFieldName;
                                    if (GridRow == -1)
                                    {
                                        // Word boundaries stop "T.Qty" from matching inside
                                        // "T.QtyMax", and Regex.Escape makes the dot literal. For
                                        // example, Price 2.5 and Qty 4 turn "T.Price*T.Qty" into
                                        // "2.5*4".
                                        CacuValue = Regex.Replace(CacuValue, @"\b" + Regex.Escape(arrCacu[z].Trim()) + @"\b", GetFieldValue(ParaTableName, ParaFieldName));
                                    }
                                    else
                                    {
                                        CacuValue = Regex.Replace(CacuValue, @"\b" + Regex.Escape(arrCacu[z].Trim()) + @"\b", GetGridFieldValue(ParaTableName, ParaFieldName, GridRow));
                                    }
                                }
                        }

                        try
                        {
                            // Remaining line breaks are removed before the formula is evaluated.
                            CacuValue = CacuValue.Replace("\r\n", "");
                            // Quotes are removed so that quoted values, such as '3.14' from a
                            // <DefineSql> expansion, evaluate as plain numbers.
                            CacuValue = CacuValue.Replace("'", "");
                            // Compute rounds to DecimalDigits. Any evaluation error, for example
                            // an empty field leaving "*4", gives "0".
                            strFValue = Express.ExpressCalculate.Compute(CacuValue, intDecimalDigits, 0).ToString();
                        }
                        catch (Exception)
                        {
                            strFValue = "0";
                        }
                        // An empty or null result is replaced by "0", so the expression always
                        // receives a number.
                        if (strFValue == "" || strFValue == null)
                        {
                            strFValue = "0";
                        }
                        // The result replaces every copy of this tag, wrapped in single quotes.
                        CacuExpress = CacuExpress.Replace("<Cacu>" + strwsSQL + "</Cacu>", "'" + strFValue + "'");
                    }
                }
            }
            return CacuExpress;
        }
        /// <summary>
        /// 设置按钮是否可用
        /// </summary>
        /// <param name="EnableNode">按钮可用设置节点</param>
        public bool SetBtnEnabled(XmlNode EnableNode)
        {
            // A null node returns false. Otherwise the node must contain both UnEnabled and
            // Enabled children, or reading InnerText throws.
            if (EnableNode == null)
            {
                return false;
            }
            // Each child holds button names separated by '|'.
            string UnEnabledStr = EnableNode.SelectSingleNode("UnEnabled").InnerText;
            string EnabledStr = EnableNode.SelectSingleNode("Enabled").InnerText;
            SetBtnEnabled(EnabledStr, UnEnabledStr);

            return true;
        }
        //设置按钮是否显示
        public bool SetBtnEnabled(string EnabledStr, string UnEnabledStr)
        {
            string strFirst = "";
            string strUnEnabled = UnEnabledStr;
            // The disable list is applied first and the enable list second. A name that appears in
            // both lists ends up enabled.
            while (strUnEnabled.Length > 0)
            {
                strFirst = AsapPublic.Globe.GetFirstStr(ref strUnEnabled, "|", true);
                SetBtnEnabled(strFirst, false);
            }
            while (EnabledStr.Length > 0)
            {
                strFirst = AsapPublic.Globe.GetFirstStr(ref EnabledStr, "|", true);
                SetBtnEnabled(strFirst, true);
            }
            return true;
        }
        //设置按钮是否显示
        public bool SetBtnEnabled(string ButtonName, bool Enabled)
        {
            object obBtn = null;
            // Only an exact key lookup is done. Names not in InterfaceObjects, or objects of other
            // types, are ignored and the method still returns true.
            obBtn = InterfaceObjects[ButtonName];
            // Toolbar buttons, Ambits buttons and ToolStrip items are the only kinds switched
            // here. Other types are left unchanged.
            if (obBtn is System.Windows.Forms.ToolBarButton)
            {
                (obBtn as System.Windows.Forms.ToolBarButton).Enabled = Enabled;
            }
            else if (obBtn is AsapControl.Control.AmbitsButton)
            {
                (obBtn as AsapControl.Control.AmbitsButton).Enabled = Enabled;
            }
            else if (obBtn is ToolStripItem)
            {
                (obBtn as ToolStripItem).Enabled = Enabled;
            }
            return true;
        }
        /// <summary>
        /// 设置界面控件为只读
        /// </summary>
        /// <returns></returns>
        public bool SetCtrlReadfalse()
        {
            object ctrlObj = null;      //当前的界面对象
            PropertyInfo propobjR = null;	//当前的属性对象
            // Every registered object is visited except buttons, toolbars, forms, panels, group
            // boxes, tab controls and status bar panels.
            foreach (DictionaryEntry dictObj in InterfaceObjects)
            {
                ctrlObj = dictObj.Value;
                // Containers and buttons are excluded, so command buttons stay usable while data
                // entry is locked.
                if (!(ctrlObj is System.Windows.Forms.ToolBarButton)
                    && !(ctrlObj is AsapControl.Control.AmbitsButton)
                    && !(ctrlObj is System.Windows.Forms.ToolBar)
                    && !(ctrlObj is System.Windows.Forms.Form)
                    && !(ctrlObj is System.Windows.Forms.Panel)
                    && !(ctrlObj is System.Windows.Forms.GroupBox)
                    && !(ctrlObj is System.Windows.Forms.TabControl)
                    && !(ctrlObj is System.Windows.Forms.StatusBarPanel)
                    )
                {
                    propobjR = ctrlObj.GetType().GetProperty("ReadOnly");
                    // Objects exposing a settable ReadOnly property, found through reflection, are
                    // made read-only. If such an object is a Control, its background is also set
                    // to white.
                    if (propobjR != null)
                    {
                        propobjR.SetValue(ctrlObj, true, null);
                        // Grids have editing switched off, trees are left alone, and any other
                        // Control is disabled and given a white background.
                        if (ctrlObj is Control)
                        {
                            (ctrlObj as Control).BackColor = Color.White;
                        }
                    }
                    else if (ctrlObj is AsapControl.Control.AmbitsFlexGrid)
                    {
                        (ctrlObj as AsapControl.Control.AmbitsFlexGrid).AllowEditing = false;
                    }
                    else if (ctrlObj is AsapControl.Control.AmbitsTree)
                    {
                    }
                    else if (ctrlObj is Control)
                    {
                        (ctrlObj as Control).Enabled = false;
                        (ctrlObj as Control).BackColor = Color.White;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 设置界面控件为只读
        /// </summary>
        /// <param name="ControlNameList">控件名称|控件名称</param>
        /// <returns></returns>
        public bool SetCtrlReadfalse(string ControlNameList)
        {
            // Names are separated by '|'. Each name goes through SetReadfalse, which also accepts
            // "Table.Field" for grid columns.
            string strTemp = ControlNameList;
            string strControlName = "";
            while (strTemp.Length > 0)
            {
                strControlName = AsapPublic.Globe.GetFirstStr(ref strTemp, "|", true);
                SetReadfalse(strControlName);
            }
            return true;
        }
        //设置界面控件不可显示
        public bool SetVisiblefalse(string ControlName)
        {
            AsapControl.Control.AmbitsFlexGrid Grid = null;
            object ctrlObj = null;      //当前的界面对象
            PropertyInfo propobjR = null;	//当前的属性对象
            // A '|' after the first character marks the "Column|Table" form, which targets a
            // column of a grid found by control name.
            if (ControlName.IndexOf("|") > 0)
            {
                string[] arrControl = ControlName.Split('|');
                // Exactly two parts are required. With more parts, the whole string falls through
                // to the ordinary name lookup below.
                if (arrControl.Length == 2)
                {
                    string sCName = arrControl[0];
                    string sCTableName = arrControl[1];
                    Grid = getAmbitsFlexGrid(sCTableName);
                    if (Grid != null)
                    {
                        if (Grid.Cols.Contains(sCName))
                        {
                            Grid.Cols[sCName].Visible = false;
                            // The matching column of the attached summary grid is hidden too,
                            // located by the main column's index. The summary grid's columns are
                            // expected to line up with the main grid's.
                            if (Grid.SumFlexGrid != null)
                            {
                                Grid.SumFlexGrid.Cols[Grid.Cols[sCName].Index].Visible = false;
                            }
                        }
                    }
                    return true;
                }
            }
            // Only the exact key is tried here, not GetControl's case-insensitive scan.
            ctrlObj = InterfaceObjects[ControlName];
            //去设置第一个分体FlexG
            if (ctrlObj == null)
            {
                string strTableName = string.Empty;
                string strFieldName = string.Empty;
                string[] arrField = ControlName.Split(".".ToCharArray());
                // A name that is not a registered object must have exactly one dot to be treated
                // as "Table.Field". Anything else returns false.
                if (arrField.Length != 2)
                {
                    return false;
                }
                else
                {
                    strTableName = arrField[0];
                    strFieldName = arrField[1];
                    // The column is hidden in the grid registered for the table in InterfaceTable,
                    // and in its summary grid as well.
                    Object Gridobj = InterfaceTable[strTableName];
                    if (Gridobj != null)
                    {
                        Globe.InterfaceTables tableobj = (Globe.InterfaceTables)Gridobj;
                        if (tableobj.grid != null)
                        {
                            Grid = tableobj.grid;
                            if (Grid.Cols.Contains(strTableName + "." + strFieldName))
                            {
                                Grid.Cols[ControlName].Visible = false;
                                if (Grid.SumFlexGrid != null)
                                {
                                    Grid.SumFlexGrid.Cols[Grid.Cols[ControlName].Index].Visible = false;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Any object with a Visible property is hidden through reflection, which covers
                // controls as well as other UI items.
                propobjR = ctrlObj.GetType().GetProperty("Visible");
                if (propobjR != null)
                {
                    propobjR.SetValue(ctrlObj, false, null);
                }
                else if (ctrlObj is AsapControl.Control.AmbitsFlexGrid)
                {
                    (ctrlObj as AsapControl.Control.AmbitsFlexGrid).Visible = false;
                }
                else if (ctrlObj is Control)
                {
                    (ctrlObj as Control).Visible = false;
                }
            }
            return true;
        }
        //设置界面控件不可用
        public bool SetReadfalse(string ControlName)
        {
            AsapControl.Control.AmbitsFlexGrid Grid = null;
            object ctrlObj = null;      //当前的界面对象
            PropertyInfo propobjR = null;	//当前的属性对象
            // The "Column|Table" form locks a single column of a grid found by control name, then
            // returns true.
            if (ControlName.IndexOf("|") > 0)
            {
                string[] arrControl = ControlName.Split('|');
                if (arrControl.Length == 2)
                {
                    string sCName = arrControl[0];
                    string sCTableName = arrControl[1];
                    Grid = getAmbitsFlexGrid(sCTableName);
                    if (Grid != null)
                    {
                        if (Grid.Cols.Contains(sCName))
                        {
                            // Only editing is blocked. The column stays visible.
                            Grid.Cols[sCName].AllowEditing = false;
                        }
                    }
                    return true;
                }
            }
            // Unlike SetVisiblefalse, this lookup goes through GetControl, so control names match
            // without regard to case.
            ctrlObj = GetControl(ControlName);
            //去设置第一个分体FlexG
            if (ctrlObj == null)
            {
                string strTableName = string.Empty;
                string strFieldName = string.Empty;
                string[] arrField = ControlName.Split(".".ToCharArray());
                if (arrField.Length != 2)
                {
                    return false;
                }
                else
                {
                    strTableName = arrField[0];
                    strFieldName = arrField[1];
                    Object Gridobj = InterfaceTable[strTableName];
                    if (Gridobj != null)
                    {
                        Globe.InterfaceTables tableobj = (Globe.InterfaceTables)Gridobj;
                        if (tableobj.grid != null)
                        {
                            Grid = tableobj.grid;
                            if (Grid.Cols.Contains(strTableName + "." + strFieldName))
                            {
                                Grid.Cols[ControlName].AllowEditing = false;
                            }
                        }
                    }
                }
            }
            else
            {
                // A ReadOnly property is preferred. Grids have editing switched off, toolbar
                // buttons are disabled, and any other Control is disabled.
                propobjR = ctrlObj.GetType().GetProperty("ReadOnly");
                if (propobjR != null)
                {
                    propobjR.SetValue(ctrlObj, true, null);
                }
                else if (ctrlObj is AsapControl.Control.AmbitsFlexGrid)
                {
                    (ctrlObj as AsapControl.Control.AmbitsFlexGrid).AllowEditing = false;
                }
                else if (ctrlObj is ToolBarButton)
                {
                    (ctrlObj as ToolBarButton).Enabled = false;
                }
                else if (ctrlObj is Control)
                {
                    (ctrlObj as Control).Enabled = false;
                }
            }
            return true;
        }
        //设置界面控件可用
        public bool SetReadtrue(string ControlName)
        {
            PropertyInfo propobjR = null;	//当前的属性对象
            object ctrlObj = null;      //当前的界面对象            
            // Mirrors SetReadfalse without the "Column|Table" form, so such names fall through to
            // the "Table.Field" split and return false.
            ctrlObj = GetControl(ControlName);
            //去设置第一个分体FlexG
            if (ctrlObj == null)
            {
                string strTableName = string.Empty;
                string strFieldName = string.Empty;
                string[] arrField = ControlName.Split(".".ToCharArray());
                if (arrField.Length != 2)
                {
                    return false;
                }
                else
                {
                    strTableName = arrField[0];
                    strFieldName = arrField[1];
                    Object Gridobj = InterfaceTable[strTableName];
                    if (Gridobj != null)
                    {
                        Globe.InterfaceTables tableobj = (Globe.InterfaceTables)Gridobj;
                        if (tableobj.grid != null)
                        {
                            AsapControl.Control.AmbitsFlexGrid Grid = tableobj.grid;
                            // The column must exist in the grid of the table registered in
                            // InterfaceTable.
                            if (Grid.Cols.Contains(strTableName + "." + strFieldName))
                            {
                                Grid.Cols[ControlName].AllowEditing = true;
                            }
                        }
                    }
                }
            }
            else
            {
                // ReadOnly is cleared when present. Grids become editable, toolbar buttons are
                // enabled, and other controls are enabled.
                propobjR = ctrlObj.GetType().GetProperty("ReadOnly");
                if (propobjR != null)
                {
                    propobjR.SetValue(ctrlObj, false, null);
                }
                else if (ctrlObj is AsapControl.Control.AmbitsFlexGrid)
                {
                    (ctrlObj as AsapControl.Control.AmbitsFlexGrid).AllowEditing = true;
                }
                else if (ctrlObj is ToolBarButton)
                {
                    (ctrlObj as ToolBarButton).Enabled = true;
                }
                else if (ctrlObj is Control)
                {
                    (ctrlObj as Control).Enabled = true;
                }
            }
            return true;
        }
        /// <summary>
        /// 设置界面控件为读写
        /// </summary>
        /// <returns></returns>
        public bool SetCtrlReadTrue()
        {
            object ctrlObj = null;      //当前的界面对象
            PropertyInfo propobjR = null;	//当前的属性对象
            foreach (DictionaryEntry dictObj in InterfaceObjects)
            {
                // Declared inside the loop so that a control not implementing IBase cannot inherit
                // the previous control's settings.
                AsapControl.ControlInterface.IBase propobject = null;
                ctrlObj = dictObj.Value;
                if (!(ctrlObj is System.Windows.Forms.ToolBarButton)
                    && !(ctrlObj is AsapControl.Control.AmbitsButton)
                    && !(ctrlObj is System.Windows.Forms.ToolBar)
                    && !(ctrlObj is System.Windows.Forms.Form)
                    && !(ctrlObj is System.Windows.Forms.Panel)
                    && !(ctrlObj is System.Windows.Forms.GroupBox)
                    && !(ctrlObj is System.Windows.Forms.TabControl)
                    && !(ctrlObj is System.Windows.Forms.StatusBarPanel)
                    )
                {
                    // Only IBase controls carry the SysReadonly and SysEnabled flags that decide
                    // below whether they may become editable.
                    if (ctrlObj is AsapControl.ControlInterface.IBase)
                    {
                        propobject = ctrlObj as AsapControl.ControlInterface.IBase;
                    }
                    // Objects with a ReadOnly property are unlocked only if they implement IBase
                    // and SysReadonly is false. Other objects with ReadOnly stay as they are.
                    propobjR = ctrlObj.GetType().GetProperty("ReadOnly");
                    if (propobjR != null)
                    {
                        if (propobject != null)
                        {
                            // A control marked SysReadonly stays read-only even when the rest of
                            // the form is opened for editing.
                            if (!propobject.SysReadonly)
                            {
                                propobjR.SetValue(ctrlObj, false, null);
                            }
                        }
                    }
                    else if (ctrlObj is AsapControl.Control.AmbitsFlexGrid)
                    {
                        (ctrlObj as AsapControl.Control.AmbitsFlexGrid).AllowEditing = true;
                    }
                    else if (propobject != null && propobject.SysEnabled)
                    {
                        (ctrlObj as Control).Enabled = true;
                    }
                }
            }
            return true;
        }
        //取得当前控件的格式化的值
        private string GetFormatValue(string TableName, string FieldName,
            AsapControl.Control.AmbitsFlexGrid Grid, int GridRow)
        {
            string strFieldType = "";
            object ctrlObj = null;      //当前的界面对象
            string strValue = "";
            AsapControl.ControlInterface.IBase propobject = null;
            // Field metadata comes from the grid column for grid rows, or from the header control
            // under "Table.Field" otherwise.
            if (Grid != null)
            {
                ctrlObj = Grid.getGridColumn(TableName + "." + FieldName);
            }
            else
            {
                ctrlObj = GetControl(TableName, FieldName);
            }
            // Null tells the insert and update builders to leave this field out of the statement
            // altogether.
            if (ctrlObj == null)
            {
                return null;
            }
            if (ctrlObj is AsapControl.ControlInterface.IBase)
            {
                propobject = ctrlObj as AsapControl.ControlInterface.IBase;
                strFieldType = propobject.DataType;
            }
            if (Grid != null)
            {
                // Grid cell values have quotes doubled here. Header values are escaped by
                // GetHeadFieldValue.
                strValue = Convert.ToString(Grid[GridRow, TableName + "." + FieldName]).Replace("'", "''");
            }
            else
            {
                // A header control's value is read as text, for example "True"/"False" for check
                // boxes.
                strValue = GetHeadFieldValue(ctrlObj);
            }
            // A missing DataType, when the object does not implement IBase, leads to the default
            // branch of GetDataType.
            strValue = GetDataType(strFieldType, strValue);
            return strValue;
        }

        private string GetDataType(string FieldDataType, string Fvalue)
        {
            string strValue = Fvalue;
            // Turns a raw value into a SQL literal according to the .NET type name of the field.
            switch (FieldDataType)
            {
                case "System.String":
                case "System.Guid":
                    if (strValue == "")
                    {
                        // An empty string or Guid is written as SQL null, not as an empty literal.
                        // For example, "" becomes null and "abc" becomes 'abc'.
                        strValue = "null";
                    }
                    else
                    {
                        strValue = "'" + strValue + "'";
                    }
                    break;
                case "System.Boolean":
                    // Any text IsBoolean accepts maps to 1 or 0. Everything else, including an
                    // empty string, becomes 0.
                    if (AsapPublic.Globe.IsBoolean(strValue))
                    {
                        if (Convert.ToBoolean(strValue))
                        {
                            strValue = "1";
                        }
                        else
                        {
                            strValue = "0";
                        }
                    }
                    else
                    {
                        strValue = "0";
                    }
                    break;
                case "System.DateTime":
                    if (strValue != "")
                    {
                        // The Chinese year and month markers 年 and 月 are turned into '-' and the
                        // day marker 日 is dropped, then the result is quoted. An empty date
                        // becomes null.
                        strValue = "'" + strValue.Replace("年", "-").Replace("月", "-").Replace("日", "") + "'";
                    }
                    else
                    {
                        strValue = "null";
                    }
                    break;
                case "System.Byte[]":
                    // Binary data is never inlined. The column receives the literal 0.
                    strValue = "0";
                    break;
                case "System.Decimal":
                case "System.Int16":
                case "System.Int32":
                case "System.Int64":
                    // Numbers are inserted unquoted, and only an empty value is changed, to null.
                    if (strValue == "" || strValue == null)
                    {
                        strValue = "null";
                    }
                    break;
                default:
                    // Unknown types: numbers stay bare, booleans become 1 or 0, and anything else
                    // is quoted.
                    if (!AsapPublic.Globe.IsNumber(strValue))
                    {
                        if (AsapPublic.Globe.IsBoolean(strValue))
                        {
                            if (Convert.ToBoolean(strValue))
                            {
                                strValue = "1";
                            }
                            else
                            {
                                strValue = "0";
                            }
                        }
                        else
                        {
                            strValue = "'" + strValue + "'";
                        }
                    }
                    break;
            }
            return strValue;

        }
        public int InsertData(string TableName)
        {
            // -1 is returned when the column query gives no DataSet or no tables, and no insert is
            // attempted.
            int intRowCount = -1;
            string strSelect = "";
            string strMsg = "";
            string strNewFieldL = "";
            // The condition 1>1 is never true, so the query returns only the column schema, which
            // is used to list every column of the table.
            strSelect = "select * from " + TableName + " where 1>1";
            DataSet rs_FieldList = AsapPublic.Globe.AdoCn.ExecSqlForDataSet(strSelect, out strMsg);
            if (rs_FieldList != null)
            {
                if (rs_FieldList.Tables.Count > 0)
                {
                    string strFieldName = "";
                    foreach (DataColumn dCol in rs_FieldList.Tables[0].Columns)
                    {
                        strFieldName = dCol.ColumnName;
                        if (strNewFieldL == "")
                        {
                            strNewFieldL = strFieldName;
                        }
                        else
                        {
                            strNewFieldL = strNewFieldL + "," + strFieldName;
                        }
                    }
                    // The comma-separated list of every column is passed on. Columns without a
                    // matching control or grid column are dropped later by GetFormatValue.
                    intRowCount = InsertData(TableName, strNewFieldL);
                }
            }
            return intRowCount;
        }
        public int InsertData(string TableName, string FieldList)
        {
            int intRowCount = 0;
            string strFieldList = FieldList;
            string strFieldName = "";
            string strValue = "";
            string strFieldNL = "";
            string strFieldVL = "";
            string strInsertSql = "";
            string strMsg = "";
            // The table must be registered in InterfaceTable. Its grid member decides between a
            // single header insert and one insert per grid row.
            Object Gridobj = InterfaceTable[TableName];
            Globe.InterfaceTables tableobj = (Globe.InterfaceTables)Gridobj;
            if (tableobj.grid == null)
            {
                while (strFieldList.Length > 0)
                {
                    strFieldName = AsapPublic.Globe.GetFirstStr(ref strFieldList, ",", true);
                    strValue = GetFormatValue(TableName, strFieldName, null, -1);
                    // Fields with no control are skipped, so the statement lists only the columns
                    // the form actually shows.
                    if (strValue == null)
                    {
                        continue;
                    }
                    //拼SQL
                    if (strFieldNL == "")
                    {
                        strFieldNL = strFieldName;
                    }
                    else
                    {
                        strFieldNL = strFieldNL + "," + strFieldName;
                    }
                    if (strFieldVL == "")
                    {
                        strFieldVL = strValue;
                    }
                    else
                    {
                        strFieldVL = strFieldVL + "," + strValue;
                    }
                }
                //拼装Insert语句
                strInsertSql = "insert into " + TableName + "(" + strFieldNL + ") " +
                    "values (" + strFieldVL + ")";
                //运行Insert语句
                intRowCount = AsapPublic.Globe.AdoCn.InsertIntoData(strInsertSql, TableName, out strMsg);
                // A message from the data layer is raised as an ApplicationException, so a failed
                // insert stops the caller.
                if (strMsg != null)
                {
                    throw new ApplicationException(strMsg);
                }
            }
            else
            {
                int intRow = 0;
                // When AllowAddNew is on, the last row is the empty new-entry row and is excluded.
                // For example, with Fixed 1 and 5 rows, rows 1 to 3 are inserted.
                if (tableobj.grid.AllowAddNew)
                {
                    intRow = tableobj.grid.Rows.Count - 1;
                }
                else
                {
                    intRow = tableobj.grid.Rows.Count;
                }
                for (int i = tableobj.grid.Rows.Fixed; i < intRow; i++)
                {
                    // The total is the sum of the per-row counts returned by InsertGridData.
                    intRowCount += InsertGridData(TableName, FieldList, tableobj.grid, i);
                }
            }
            return intRowCount;
        }
        public int InsertGridData(string TableName, string FieldList, AsapControl.Control.AmbitsFlexGrid Grid, int GridRow)
        {
            int intRowCount = 0;
            string strFieldList = FieldList;
            string strFieldName = "";
            string strValue = "";
            string strFieldNL = "";
            string strFieldVL = "";
            string strInsertSql = "";
            string strMsg = "";
            object Gridobj = InterfaceTable[TableName];
            Globe.InterfaceTables tableobj = (Globe.InterfaceTables)Gridobj;
            // A null grid returns 0 without building or running any SQL.
            if (Grid != null)
            {
                while (strFieldList.Length > 0)
                {
                    strFieldName = AsapPublic.Globe.GetFirstStr(ref strFieldList, ",", true);
                    strValue = GetFormatValue(TableName, strFieldName, Grid, GridRow);
                    if (strValue == null)
                    {
                        continue;
                    }
                    //拼SQL
                    if (strFieldNL == "")
                    {
                        strFieldNL = strFieldName;
                    }
                    else
                    {
                        strFieldNL = strFieldNL + "," + strFieldName;
                    }
                    if (strFieldVL == "")
                    {
                        strFieldVL = strValue;
                    }
                    else
                    {
                        strFieldVL = strFieldVL + "," + strValue;
                    }
                }
                //拼装Insert语句
                strInsertSql = "insert into " + TableName + "(" + strFieldNL + ") " +
                    "values (" + strFieldVL + ")";
                //运行Insert语句
                
                intRowCount = AsapPublic.Globe.AdoCn.InsertIntoData(strInsertSql, TableName, out strMsg);
                
                // Errors from the data layer are raised as ApplicationException. For multi-row
                // inserts, rows already inserted before the failure are not undone here.
                if (strMsg != null)
                {
                    throw new ApplicationException(strMsg);
                }
            }
            return intRowCount;
        }
        public int InsertData(string TableName, string FieldList, string FieldValueList)
        {
            int intRow = 0;
            // The field and value lists are passed unchanged to DbAccess.AdoTrans, with no
            // placeholder replacement.
            intRow = DbAccess.AdoTrans.InsertData(TableName, FieldList, FieldValueList);
            return intRow;
        }
        public int InsertData(string TableName, string FieldList, System.Collections.ArrayList FieldValueArray)
        {
            int intRow = 0;
            intRow = DbAccess.AdoTrans.InsertData(TableName, FieldList, FieldValueArray);
            return intRow;
        }
        /// <summary>
        /// 修改数据
        /// </summary>
        public void UpdateData(string TableName, string PkeyCondition)
        {
            string strSelect = "";
            string strMsg = "";
            string strNewFieldL = "";
            // The schema-only query, whose where clause is never true, supplies the full column
            // list for the update.
            strSelect = "select * from " + TableName + " where 1>1";
            DataSet rs_FieldList = AsapPublic.Globe.AdoCn.ExecSqlForDataSet(strSelect, out strMsg);
            if (rs_FieldList != null)
            {
                if (rs_FieldList.Tables.Count > 0)
                {
                    string strFieldName = "";
                    foreach (DataColumn dCol in rs_FieldList.Tables[0].Columns)
                    {
                        strFieldName = dCol.ColumnName;
                        if (strNewFieldL == "")
                        {
                            strNewFieldL = strFieldName;
                        }
                        else
                        {
                            strNewFieldL = strNewFieldL + "," + strFieldName;
                        }
                    }
                    string strPkCondition = PkeyCondition;
                    strPkCondition = ReplacePara(strPkCondition);
                    UpdateData(TableName, strNewFieldL, PkeyCondition);
                }
            }
        }
        /// <summary>
        /// 修改数据
        /// </summary>
        public void UpdateData(string TableName, string FieldList, string PkeyCondition)
        {
            string strFieldList = FieldList;
            string strFieldName = "";
            string strPkCondition = PkeyCondition;
            string strValue = "";
            string strFieldNV = "";
            string strUpdateSql = "";
            string strMsg = "";

            // As with InsertData, the table must be registered in InterfaceTable. A header table
            // gets one UPDATE, and a grid table gets one UPDATE per data row.
            Object Gridobj = InterfaceTable[TableName];
            Globe.InterfaceTables tableobj = (Globe.InterfaceTables)Gridobj;
            if (tableobj.grid == null)
            {
                while (strFieldList.Length > 0)
                {
                    strFieldName = AsapPublic.Globe.GetFirstStr(ref strFieldList, ",", true);
                    strValue = GetFormatValue(TableName, strFieldName, null, -1);
                    if (strValue == null)
                    {
                        continue;
                    }
                    //拼SQL
                    if (strFieldNV == "")
                    {
                        strFieldNV = strFieldName + "=" + strValue;
                    }
                    else
                    {
                        strFieldNV = strFieldNV + "," + strFieldName + "=" + strValue;
                    }
                }
                //拼装Update语句
                strPkCondition = ReplacePara(strPkCondition);
                strUpdateSql = "update " + TableName + " set " + strFieldNV;
                // The condition is filled from header values. For a field whose DataType is
                // System.Decimal, "ID={T.ID}" with the value 5 becomes "ID=5", while a string
                // field would be quoted.
                strUpdateSql = strUpdateSql + " where " + strPkCondition;
                //运行Update语句
                AsapPublic.Globe.AdoCn.ExecSql(strUpdateSql, out strMsg);
                if (strMsg != null)
                {
                    throw new ApplicationException(strMsg);
                }
            }
            else
            {
                int intRow = 0;
                // The rows are chosen as in InsertData: the new-entry row is skipped when
                // AllowAddNew is on.
                if (tableobj.grid.AllowAddNew)
                {
                    intRow = tableobj.grid.Rows.Count - 1;
                }
                else
                {
                    intRow = tableobj.grid.Rows.Count;
                }
                // The same condition template is used for every row. UpdateGridData fills it from
                // that row's values.
                for (int i = tableobj.grid.Rows.Fixed; i < intRow; i++)
                {
                    UpdateGridData(TableName, FieldList, PkeyCondition, tableobj.grid, i);
                }
            }

        }
        /// <summary>
        /// 修改数据
        /// </summary>
        public void UpdateGridData(string TableName, string FieldList, string PkeyCondition, AsapControl.Control.AmbitsFlexGrid Grid, int GridRow)
        {
            string strFieldList = FieldList;
            string strFieldName = "";
            string strPkCondition = PkeyCondition;
            string strValue = "";
            string strFieldNV = "";
            string strUpdateSql = "";
            string strMsg = "";
            object Gridobj = InterfaceTable[TableName];
            Globe.InterfaceTables tableobj = (Globe.InterfaceTables)Gridobj;
            // A null grid does nothing. Otherwise a SET list is built from the row's fields that
            // have matching grid columns.
            if (Grid != null)
            {
                while (strFieldList.Length > 0)
                {
                    strFieldName = AsapPublic.Globe.GetFirstStr(ref strFieldList, ",", true);
                    strValue = GetFormatValue(TableName, strFieldName, Grid, GridRow);
                    if (strValue == null)
                    {
                        continue;
                    }
                    //拼SQL
                    if (strFieldNV == "")
                    {
                        strFieldNV = strFieldName + "=" + strValue;
                    }
                    else
                    {
                        strFieldNV = strFieldNV + "," + strFieldName + "=" + strValue;
                    }
                }
                //拼装Update语句
                strPkCondition = ReplacePara(strPkCondition, GridRow);
                // The condition placeholders were filled from this grid row, so each statement
                // targets the record shown in that row.
                strUpdateSql = "update " + TableName + " set " + strFieldNV;
                strUpdateSql = strUpdateSql + " where " + strPkCondition;
                //运行Update语句
                AsapPublic.Globe.AdoCn.ExecSql(strUpdateSql, out strMsg);
                if (strMsg != null)
                {
                    throw new ApplicationException(strMsg);
                }
            }
        }
        /// <summary>
        /// 修改数据
        /// </summary>
        public void UpdateData(string TableName, string FieldList, string FieldValueList, string PkeyCondition)
        {
            //修改数据
            string strPkCondition = PkeyCondition;
            // Placeholders in the condition are filled from the current header values before the
            // update is handed to DbAccess.AdoTrans.
            strPkCondition = ReplacePara(strPkCondition);
            DbAccess.AdoTrans.UpdateData(TableName, FieldList, FieldValueList, strPkCondition);
        }
        public void UpdateData(string TableName, string FieldList, System.Collections.ArrayList FieldValueArray, string PkeyCondition)
        {
            //修改数据
            string strPkCondition = PkeyCondition;
            strPkCondition = ReplacePara(strPkCondition);
            DbAccess.AdoTrans.UpdateData(TableName, FieldList, FieldValueArray, strPkCondition);
        }
        public void DeleteData(string TableName, string PkeyCondition)
        {
            string strPkCondition = PkeyCondition;
            string strMsg = "";
            // Placeholders are filled from header controls, or from the current grid row for grid
            // fields.
            strPkCondition = ReplacePara(strPkCondition);
            // The statement always has a where clause, so PkeyCondition must not be empty.
            string strDeleteSql = "delete from " + TableName + " where " + strPkCondition;
            AsapPublic.Globe.AdoCn.ExecSql(strDeleteSql, out strMsg);
            if (strMsg != null)
            {
                throw new ApplicationException(strMsg);
            }
        }
        public DataSet QueryData(string InSql)
        {
            DataSet dsRet = null;
            string strwsSQL;
            string strMsg = null;
            strwsSQL = InSql;
            // Quoted field values and system functions are spliced into the query before it runs.
            strwsSQL = ReplacePara(strwsSQL);
            dsRet = AsapPublic.Globe.AdoCn.ExecSqlForDataSet(strwsSQL, out strMsg);
            // Data layer errors are raised as ApplicationException instead of returning a partial
            // or null DataSet.
            if (strMsg != null)
            {
                throw new ApplicationException(strMsg);
            }
            return dsRet;
        }

    }
}
