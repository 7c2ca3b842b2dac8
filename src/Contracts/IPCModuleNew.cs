/*
 * Declares a second WCF service contract in which every operation returns ServiceResultEntity. It
 * covers staff classification, positions and work centres, team and shift data, user lookups,
 * assigning staff to sections, and a general HandleRequest. Queries follow one shape: a search
 * entity for lists, a string of IDs for several records and an int for one record. Saves take an
 * entity together with a DataTable or DataSet.
 */
using Brisalin.IBOSS.PRD.WCF.DataModels;
using System;
using System.ServiceModel;

namespace Brisalin.IBOSS.PRD.WCF.Contracts
{
    /// <summary>
    /// PCModuleServiceNew 的服务契约
    /// </summary>
    [ServiceContract]
    public interface IPCModuleNew
    {
        /// <summary>获取职员分类数据
        /// 获取职员分类数据
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetFPC0101IData();

        /// <summary>
        /// 获取FPC0101查询结果
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetFPC0101SData(FPC0101_SE se);

        /// <summary>
        /// 获取FPC0101查询结果
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetFPC0101SNData(string ids);

        /// <summary>
        /// 根据ID获取 FPC0101查询结果
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetFPC0101SDData(int id);

        /// <summary>
        /// 职员职位设置查询方法
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetFPC0401SData(FPC0401_SE se);

        /// <summary>
        /// 根据职员ID查找其所管辖的工作中心信息由多个ID组成
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetFPC0401NSData(string ids);

        /// <summary>
        /// Takes one int ID, matching the single-record query of the FPC0101 group, whereas
        /// GetFPC0401NSData takes its IDs as one string.
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetFPC0401SDData(int id);

        /// <summary>
        /// 保存班组数据
        /// </summary>
        [OperationContract]
        ServiceResultEntity SetFPC0402SData(FPC0402_SE se, int editStatus, System.Data.DataTable dtClassesSettingDetail);

        /// <summary>
        /// Reads by ID what SetFPC0402SData saves; that save takes editStatus as a plain int, so
        /// the contract sets no allowed range for it.
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetFPC0402SData(int id);

        /// <summary>
        /// Looks up one user by int UserId, and like every operation here, the result comes wrapped
        /// in ServiceResultEntity.
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetUserInfo(int UserId);

        /// <summary>
        /// 获取查询数据
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetFPC0601SData(FPC0601_SE se);

        /// <summary>
        /// Takes one int user ID, unlike GetFPC0101SNData, which takes a string of IDs.
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetFPC0601SNData(int userid);

        /// <summary>3.1	人员指定工段 SetFPC0602Data 保存人员指定工
        ///
        /// </summary>
        [OperationContract]
        ServiceResultEntity SetFPC0602Data(int UserId, System.Data.DataSet StaffInfo);

        /// <summary>
        /// Takes the same int UserId as GetUserInfo and SetFPC0602Data.
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetJobByUserId(int UserId);

        /// <summary>
        /// 提交请求
        /// </summary>
        [OperationContract]
        ServiceResultEntity HandleRequest(ClientRequestEntity cre);
    }
}
