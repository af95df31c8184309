/*
 * Looks up run-time caption text by numeric ID in a fixed static table. GetRunCaption returns an
 * empty string for any ID not in the table, so callers get a blank caption rather than an
 * exception.
 */
using System.Collections.Generic;

namespace AsapLanguage
{
    /// <summary>
    /// 界面运行时的标题文字
    /// </summary>
    public class Globe
    {
        private static Dictionary<int, string> RunCaptions = new Dictionary<int, string>
        {
            { 721, "系统提示" },
            { 5161, "栏位" },
            { 5171, "是图片，不能作为参数" }
        };

        public static string GetRunCaption(int CaptionID)
        {
            string strCaption;
            return RunCaptions.TryGetValue(CaptionID, out strCaption) ? strCaption : "";
        }
    }
}
