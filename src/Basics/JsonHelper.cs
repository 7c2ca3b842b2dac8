/*
 * Thin wrappers over Json.NET for turning objects into JSON text and back.
 */
using Newtonsoft.Json;

namespace Brisalin.IBOSS.PRD.Basics.Library
{
    /// <summary>
    /// JSON 转换
    /// </summary>
    public static class JsonHelper
    {
        public static string ToJson(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// 日期字符串保持为字符串（调用方按格式自行解析）
        /// </summary>
        public static T FromJson<T>(string json)
        {
            // With DateParseHandling.None, a date-looking string read into a string or untyped
            // member stays exactly as sent.
            return JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
        }
    }
}
