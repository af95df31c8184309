/*
 * Holds shared data structs used when building queries and saving documents: cached query state,
 * rows to delete, primary key values recorded on save, per-table save settings and per-field save
 * flags. Globe itself has only an empty constructor, so the structs are nested in it and named as
 * Globe.X.
 */
using System.Collections.Generic;
using AsapControl.Control;
using System.Data;

namespace AsapExlibData
{
    /// <summary>
    /// 提供全局信息数据定义的类
    /// </summary>
    public class  Globe
    {
        public Globe()
        {
        }

        /// <summary>
        /// 记录sql查询时组合的信息
        /// </summary>
        public struct CatchDataSql
        {
            public string ConfigSql;
            public string CurrSqlNotOrerBy;
            public string Sql;
            public DataSet Rs;
            /// <summary>
            /// Rs and this dictionary are reference types, so copies of this struct share them,
            /// while the string fields are copied separately.
            /// </summary>
            public Dictionary<string, List<string>> FieldValueList;
        }
        /// <summary>
        /// 接口中删除表和条件字段
        /// 
        /// </summary>
        public struct DeleteRow
        {
            public string DelTableName;
            public string DelCondition;
        }
        /// <summary>
        /// 保存单据时记录主键信息
        /// </summary>
        public struct InterfacePkeys
        {
            public string UseTableaName;
            public string UseFieldName;
            public string FieldValue;
        }
        /// <summary>
        /// 保存单据时记录V表设置信息结构体
        /// </summary>
        public struct InterfaceTables
        {
            //单据保存时记录每个表的自身属性，如主键，某些表是不保存的，所以要有记录，记录在结构体InterfaceTables里
            //表属性中记录的表名在之后  SaveAndUpdate 保存单据里面使用
            
            public AmbitsFlexGrid grid;    //表格控件对象 
            public AmbitsGridView gridView;    //表格控件对象 
            // 备注：
            // 单据表体界面控件可能是GridView或者是FlexGrid，所以需要在InterfaceTables加入一个AmbitsGridView类型的gridView值
            
            public int isPkeyTable;  //0非当前单据对应表别，>0 当前单据对应表格 
            public string PkeyType;      // 主键类型 1-guid,2-Auto
            public string AutoFieldName;     //自增栏位
            /// <summary>
            /// Because InterfaceTables is a struct, changing a scalar field on a copy, such as one
            /// read out of a collection, does not change the stored value, but this dictionary is
            /// shared by every copy, so changes to its entries are seen by all of them.
            /// </summary>
            public Dictionary<string, Globe.SaveFieldsStruct> SaveFieldsList;

            /// <summary>
            /// 显示单据中的子表是否不保存
            /// </summary>
            public bool IsNoSaveFlag;
        }

        /// <summary>
        /// 保存栏位中的记录类型，是否计算和自增
        /// </summary>
        public struct SaveFieldsStruct
        {
            public int DataType;
            public string Calc;
            /// <summary>
            /// Kept as a string next to the string Calc, while DataType is an int.
            /// </summary>
            public string AutoID;
        }

    }

}
