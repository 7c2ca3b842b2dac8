using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SystemModuleLogic
{
    public static partial class SystemModuleDAL
    {
        /// <summary>
        /// 按行保存账套的主数据表 TP_MST_{name}：{name}ID 为空或不大于 0 的行新增，否则更新；只写表格中有的列。返回保存的行数
        /// </summary>
        private static int OrgSaveRows(string name, DataTable table, SUserInfo sUserInfo, params string[] columns)
        {
            string id = name + "ID";
            string[] present = columns.Where(table.Columns.Contains).ToArray();
            string update = "update TP_MST_" + name + " set " + string.Join(", ", present.Select(c => c + " = ?")) + " where " + id + " = ? and AccountID = ?";
            string insert = "insert into TP_MST_" + name + " (" + string.Join(", ", present) + ", AccountID) values (" + string.Concat(present.Select(c => "?, ")) + "?)";
            return DbHelper.InTransaction(() =>
            {
                int count = 0;
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState == DataRowState.Deleted)
                        continue;
                    List<object> values = present.Select(c => row[c]).ToList();
                    int key = table.Columns.Contains(id) && row[id] != DBNull.Value ? Convert.ToInt32(row[id]) : 0;
                    if (key > 0)
                        values.Add(key);
                    values.Add(sUserInfo.AccountID);
                    count += DbHelper.ExecuteNonQuery(key > 0 ? update : insert, values.ToArray());
                }
                return count;
            });
        }

        /// <summary>
        /// 保存组织机构：OrganizationID 为 0 时新增（上级变为非叶子），否则改名称、有效性和备注。返回组织ID，没有该组织时为 0
        /// </summary>
        public static int SaveOrganization(OrganizationEntity requestEntity)
        {
            OrganizationEntity e = requestEntity;
            if (e.OrganizationID > 0)
                return DbHelper.ExecuteNonQuery("update TP_MST_Organization set OrganizationName = ?, ValueFlag = coalesce(?, ValueFlag), Remarks = ? " +
                    "where OrganizationID = ? and AccountID = ?", e.OrganizationName, e.ValueFlag, e.Remarks, e.OrganizationID, e.AccountID) > 0 ? e.OrganizationID : 0;
            string code = e.OrganizationCode ?? "";
            return DbHelper.InTransaction(() => Convert.ToInt32(DbHelper.ExecuteScalar(
                "insert into TP_MST_Organization (AccountID, OrganizationCode, OrganizationName, ValueFlag, Remarks) values (?, ?, ?, ?, ?);" +
                "update TP_MST_Organization set LeafFlag = 0 where AccountID = ? and ? > 3 and OrganizationCode = left(?, ? - 3);" +
                "select last_insert_id()", e.AccountID, code, e.OrganizationName, e.ValueFlag ?? 1, e.Remarks,
                e.AccountID, code.Length, code, code.Length)));
        }

        /// <summary>
        /// 保存岗位（PostID, PostCode, PostName, ValueFlag, Remarks），返回保存的行数
        /// </summary>
        public static int SavePostData(DataTable datatPostData, SUserInfo sUserInfo)
        {
            return OrgSaveRows("Post", datatPostData, sUserInfo, "PostCode", "PostName", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存内部组织（TecDepID, TecDepCode, TecDepName, ValueFlag, Remarks），返回保存的行数
        /// </summary>
        public static int SaveTecDepData(SUserInfo sUserInfo, DataTable datatData)
        {
            return OrgSaveRows("TecDep", datatData, sUserInfo, "TecDepCode", "TecDepName", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存职位（JobsID, JobsCode, JobsName, JobsPriceType, ValueFlag, Remarks），返回保存的行数
        /// </summary>
        public static int SavetJobsData(DataTable datatJobsData, SUserInfo sUserInfo)
        {
            return OrgSaveRows("Jobs", datatJobsData, sUserInfo, "JobsCode", "JobsName", "JobsPriceType", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存内部组织调动：StaffIDs 的员工调入 TecDepID，记下各自调出的内部组织。
        /// PTID 大于 0 时修改该调动：原调动的员工先回到调出的内部组织。返回调动ID，本账套没有该调动时为 0
        /// </summary>
        public static int SaveTransfer(TecDepEntity tecDepEntity, SUserInfo sUserInfo)
        {
            TecDepEntity e = tecDepEntity;
            int account = sUserInfo.AccountID;
            return DbHelper.InTransaction(() =>
            {
                int ptid = e.PTID;
                if (ptid > 0)
                {
                    if (DbHelper.ExecuteNonQuery("update TP_MST_Transfer set TransferDate = ?, TecDepID = ?, Remarks = ? where PTID = ? and AccountID = ?",
                        e.TransferDate, e.TecDepID, e.Remarks, ptid, account) == 0)
                        return 0;
                    DbHelper.ExecuteNonQuery("update TP_HR_Staff s join TP_MST_TransferDetail x on x.StaffID = s.StaffID set s.TecDepID = x.FromTecDepID where x.PTID = ?;" +
                        "delete from TP_MST_TransferDetail where PTID = ?", ptid, ptid);
                }
                else
                    ptid = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_MST_Transfer (AccountID, TransferDate, TecDepID, Remarks, CreateUserID) " +
                        "values (?, ?, ?, ?, ?); select last_insert_id()", account, e.TransferDate, e.TecDepID, e.Remarks, sUserInfo.UserID));
                foreach (int staffID in e.StaffIDs)
                    DbHelper.ExecuteNonQuery("insert into TP_MST_TransferDetail (PTID, StaffID, FromTecDepID) select ?, StaffID, TecDepID from TP_HR_Staff where StaffID = ? and AccountID = ?;" +
                        "update TP_HR_Staff set TecDepID = ? where StaffID = ? and AccountID = ?", ptid, staffID, account, e.TecDepID, staffID, account);
                return ptid;
            });
        }
    }
}
