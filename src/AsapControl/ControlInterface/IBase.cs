namespace AsapControl.ControlInterface
{
    /// <summary>
    /// 界面栏位控件的基本属性
    /// </summary>
    public interface IBase
    {
        /// <summary>
        /// 主键值
        /// </summary>
        string PkeyValue { get; set; }
        /// <summary>
        /// 默认值，@Sys_开头为系统函数
        /// </summary>
        string DefaultValue { get; set; }
        /// <summary>
        /// 栏位的数据类型，如System.Decimal
        /// </summary>
        string DataType { get; set; }
        /// <summary>
        /// 系统设定为只读
        /// </summary>
        bool SysReadonly { get; set; }
        /// <summary>
        /// 系统设定为可用
        /// </summary>
        bool SysEnabled { get; set; }
    }
}
