/*
 * Sends one piece of text for a scanned barcode to the PLC assigned to the scanning user, over a
 * single TCP connection. Both public entry points go through Send, which checks the barcode, reads
 * the latest production record and the user's PLC address, then writes UTF-8 bytes and closes the
 * socket. Every refusal and failure comes back as an int code rather than an exception.
 */
using System;
using System.Data;
using System.Net.Sockets;
using System.Text;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SmartDeviceService
{
    /// <summary>
    /// 扫描端发往 PLC 输送线：用户的 PLC（TP_MST_User.PLCID → TP_MST_PLC 的 IP、Port），经 TCP 送出一段文本。
    /// 结果 0 已发送，1 条码为空，2 条码没有生产数据，3 产品没有盖板标识码，4 用户没有设 PLC，5 PLC 没有 IP 或端口，其余为通信异常
    /// </summary>
    public static class PLCModuleLogic
    {
        /// <summary>条码产品的盖板标识码（TP_MST_Goods.SeatCoverCode）发往用户的 PLC；通信异常为 6</summary>
        public static int SendGoodsCodeToPLCBySeatCover(string barcode, SUserInfo user)
        {
            return Send(barcode, user, true);
        }

        /// <summary>条码本身发往用户的 PLC；通信异常为 3</summary>
        public static int SendBarcodeToPLCServer(string barcode, SUserInfo user)
        {
            return Send(barcode, user, false);
        }

        /// <summary>
        /// The checks run in a fixed order (barcode, production data, text, PLC row, address), so
        /// the first failing check decides the code. Nothing is sent until all of them pass.
        /// </summary>
        private static int Send(string barcode, SUserInfo user, bool seatCover)
        {
            if (string.IsNullOrWhiteSpace(barcode))
                return 1;
            // Takes the newest production record for this barcode in the user's account, because
            // of the descending ProductionDataID and limit 1. Goods without a seat cover code
            // still return a row here.
            DataTable goods = DbHelper.GetDataSet("select g.SeatCoverCode from TP_PM_ProductionData d join TP_MST_Goods g on g.GoodsID = d.GoodsID " +
                "where d.AccountID = ? and d.BarCode = ? order by d.ProductionDataID desc limit 1", user.AccountID, barcode).Tables[0];
            if (goods.Rows.Count == 0)
                return 2;
            // On the barcode path the text is the non-blank barcode itself, so code 3 can only
            // come from the catch below.
            string text = seatCover ? goods.Rows[0][0] as string : barcode;
            if (string.IsNullOrEmpty(text))
                return 3;
            DataTable plc = DbHelper.GetDataSet("select p.IP, p.Port from TP_MST_User u join TP_MST_PLC p on p.PLCID = u.PLCID and p.AccountID = u.AccountID " +
                "where u.UserID = ? and u.AccountID = ? and p.ValueFlag = 1", user.UserID, user.AccountID).Tables[0];
            if (plc.Rows.Count == 0)
                return 4;
            // Appending "" turns a DBNull IP into "", so a null and an empty IP are both refused
            // as 5.
            if (plc.Rows[0]["IP"] + "" == "" || plc.Rows[0]["Port"] == DBNull.Value)
                return 5;
            try
            {
                // The TcpClient constructor resolves and connects straight away, so an unreachable
                // PLC throws here and lands in the catch. The using block closes the connection
                // after the single write.
                using (TcpClient client = new TcpClient(plc.Rows[0]["IP"].ToString(), Convert.ToInt32(plc.Rows[0]["Port"])))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    client.GetStream().Write(bytes, 0, bytes.Length);
                }
                return 0;
            }
            catch (Exception)
            {
                // The barcode path returns 3 on a failed send, the same number the seat-cover path
                // uses for a missing cover code.
                return seatCover ? 6 : 3;
            }
        }
    }
}
