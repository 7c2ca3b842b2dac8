/*
 * Carries one client call: two strings select the handler, and a name-keyed dictionary, an
 * arbitrary object and a DataSet carry its arguments.
 */
using System.Collections.Generic;
using System.Data;

namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 客户端请求：NameSpace（画面）与 Name（动作）选择处理，Properties、Request、Data 为其参数
    /// </summary>
    public class ClientRequestEntity
    {
        public ClientRequestEntity()
        {
            // Starts as an empty dictionary so callers can add entries at once, though the public
            // setter can still replace it with null.
            Properties = new Dictionary<string, object>();
        }

        public string NameSpace { get; set; }

        public string Name { get; set; }

        public Dictionary<string, object> Properties { get; set; }

        public object Request { get; set; }

        public DataSet Data { get; set; }
    }
}
