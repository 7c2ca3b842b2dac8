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
    }
}
