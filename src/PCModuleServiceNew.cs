/*
 * Exposes production-control operations as a WCF service in which each operation wraps a call to a
 * method on PCModuleLogic in a lambda and hands that lambda to ServiceInvoker.Invoke, returning
 * whatever Invoke yields. Nearly every call passes SUserInfo, which is inherited from
 * ServicesBase, ahead of the client's own arguments. Fixed operations cover employee categories,
 * positions, team groups, user info and shift settings. HandleRequest instead routes generic
 * ClientRequestEntity requests to logic methods by matching their NameSpace and Name strings. The
 * class declares no fields of its own, so the methods share nothing except what the base class
 * supplies.
 */
using Brisalin.IBOSS.PRD.Service.PCModuleService;
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    /// <summary>
    /// Allowed lets the service run whether or not the host turns ASP.NET compatibility on.
    /// ConfigurationName is the name WCF looks for in the service configuration. PerCall creates a
    /// fresh instance for every request, so nothing stored on an instance carries over between
    /// requests. UseSynchronizationContext set to false keeps operations on WCF's own threads
    /// instead of marshalling them to a captured context.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(ConfigurationName = "PCModuleServiceNew",
                 InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class PCModuleServiceNew : ServicesBase, IPCModuleNew
    {
        /// <summary>
        /// WCF's default instance provider builds each per-call instance through this public
        /// parameterless constructor, so removing it or adding required parameters would stop the
        /// service from activating.
        /// </summary>
        public PCModuleServiceNew() { }
        /// <summary>获取职员分类数据
        /// 获取职员分类数据
        /// </summary>
        /// <returns></returns>
        public ServiceResultEntity GetFPC0101IData()
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                // No client argument is taken, so the result depends only on the caller context in
                // SUserInfo.
                return PCModuleLogic.GetFPC0101IData(SUserInfo);
            });
        }

        #region FPC0101 [职员分类设置]
        /// <summary>
        /// 获取FPC0101查询结果
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetFPC0101SData(FPC0101_SE se)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                // The FPC0101_SE search entity is forwarded as received; it is not checked or
                // defaulted here.
                return PCModuleLogic.GetFPC0101SData(SUserInfo, se);
            });
        }


        /// <summary>
        /// 获取FPC0101查询结果
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public ServiceResultEntity GetFPC0101SNData(string ids)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                // This routes to the string overload of GetFPC0101SData rather than to a
                // separately named logic method. The ids string reaches the logic layer unparsed,
                // so any splitting or validation of it happens there.
                return PCModuleLogic.GetFPC0101SData(SUserInfo, ids);
            });
        }


        /// <summary>
        /// 根据ID获取 FPC0101查询结果
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ServiceResultEntity GetFPC0101SDData(int id)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogic.GetFPC0101SDData(SUserInfo, id);
            });
        }
        #endregion

        #region FPC0401 [职员职位设置]
        /// <summary>
        /// 职员职位设置查询方法
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetFPC0401SData(FPC0401_SE se)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogic.GetFPC0401SData(SUserInfo, se);
            });

        }

        /// <summary>
        /// 根据职员ID查找其所管辖的工作中心信息由多个ID组成
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public ServiceResultEntity GetFPC0401NSData(string ids)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                // Mirrors GetFPC0101SNData: the string ids selects the string overload of
                // GetFPC0401SData, and nothing is parsed or checked at this layer.
                return PCModuleLogic.GetFPC0401SData(SUserInfo, ids);
            });
        }

        /// <summary>
        /// Looks up by an integer id with no range check here, so zero or negative values reach
        /// GetFPC0401SDData unchanged.
        /// </summary>
        public ServiceResultEntity GetFPC0401SDData(int id)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogic.GetFPC0401SDData(SUserInfo, id);
            });
        }
        #endregion

        #region FPC0402 [班组设置]
        /// <summary>
        /// 保存班组数据
        /// </summary>
        /// <param name="se"></param>
        /// <param name="editStatus"></param>
        /// <param name="dtClassesSettingDetail"></param>
        /// <returns></returns>
        public ServiceResultEntity SetFPC0402SData(FPC0402_SE se, int editStatus, System.Data.DataTable dtClassesSettingDetail)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                // editStatus is passed through as a bare int whose meaning is decided by
                // SetFPC0402SData. The DataTable arrives through WCF serialization and is handed
                // over whole together with the search entity.
                return PCModuleLogic.SetFPC0402SData(SUserInfo, se, editStatus, dtClassesSettingDetail);
            });
        }

        /// <summary>
        /// The read side of FPC0402 takes only an integer id, whereas the save above takes the full
        /// search entity plus a detail table.
        /// </summary>
        public ServiceResultEntity GetFPC0402SData(int id)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogic.GetFPC0402SData(SUserInfo, id);
            });
        }
        #endregion

        #region FPC0403 [职员用户授权设置]

        // <summary>
        // 获取用户特殊信息
        // </summary>
        // <param name="UserId"></param>
        // <returns></returns>
        public ServiceResultEntity GetUserInfo(int UserId)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                // UserId is supplied by the client and sent alongside SUserInfo; it is not derived
                // from SUserInfo.
                return PCModuleLogic.GetUserInfo(SUserInfo, UserId);
            });
        }

        #endregion

        #region FPC0601 人员班次设置

        /// <summary>
        /// 获取查询数据
        /// </summary>
        /// <returns></returns>
        public ServiceResultEntity GetFPC0601SData(FPC0601_SE se)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                // Forwards the FPC0601_SE criteria together with SUserInfo, following the same
                // pattern as the other search operations.
                return PCModuleLogic.GetFPC0601SData(SUserInfo, se);
            });
        }
        public ServiceResultEntity GetFPC0601SNData(int userid)
        {
            // Unlike GetFPC0601SData, this takes a single user id instead of a search entity.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogic.GetFPC0601SNData(SUserInfo, userid);
            });
        }

        /// <summary>3.1	人员指定工段 SetFPC0602Data 保存人员指定工
        /// 
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="StaffInfo"></param>
        /// <returns></returns>
        public ServiceResultEntity SetFPC0602Data(int UserId, System.Data.DataSet StaffInfo)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                // The whole StaffInfo DataSet goes to the logic layer together with the separate
                // UserId; the tables inside it are not inspected here.
                return PCModuleLogic.SetFPC0602Data(SUserInfo, UserId, StaffInfo);
            });
        }

        public ServiceResultEntity GetJobByUserId(int UserId)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                // This is the only operation in the class that gives the logic layer just the id,
                // without SUserInfo.
                return PCModuleLogic.GetJobByUserId(UserId);
            });
        }

        #endregion

        #region FPC1001

        /// <summary>
        /// 提交请求
        /// </summary>
        /// <param name="cre"></param>
        /// <returns></returns>
        public ServiceResultEntity HandleRequest(ClientRequestEntity cre)
        {
            // Starts as null. Any NameSpace/Name pair that matches no branch below leaves it null,
            // and the client then receives null rather than an error.
            ServiceResultEntity sre = null;
            try
            {
                // String == compares ordinally and is case-sensitive, so "fpc1001" or a value with
                // trailing spaces matches nothing. If cre itself is null, reading NameSpace throws
                // NullReferenceException, which the catch below rethrows.
                if (cre.NameSpace == "FPC1001")
                {
                    // Example: NameSpace "FPC1001" with Name "GetFPC1001QueryData" skips this
                    // test, takes the next one, stores the Invoke result in sre, and that value is
                    // returned at the end.
                    if (cre.Name == "GetFPC1001LoadData")
                    {
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            return PCModuleLogic.GetFPC1001LoadData(SUserInfo, cre);
                        });
                    }
                    else if (cre.Name == "GetFPC1001QueryData")
                    {
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            return PCModuleLogic.GetFPC1001QueryData(SUserInfo, cre);
                        });
                    }
                }
                else if (cre.NameSpace == "FPC1002")
                {

                    // Example: NameSpace "FPC1002" with Name "GetFPC1001LoadData" enters this
                    // branch but matches none of its three names, so sre stays null and null is
                    // returned.
                    if (cre.Name == "GetFPC1002LoadData")
                    {
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            return PCModuleLogic.GetFPC1002LoadData(SUserInfo, cre);
                        });
                    }
                    else if (cre.Name == "SetFPC1002Data")
                    {
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            return PCModuleLogic.SetFPC1002Data(SUserInfo, cre);
                        });
                    }
                    else if (cre.Name == "GetFPC1002GoodsData")
                    {
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            return PCModuleLogic.GetFPC1002GoodsData(SUserInfo, cre);
                        });
                    }
                }
                else if (cre.NameSpace == "PC_Mould")
                {
                    //模具维护  页面 模厂编号的查询
                    if (cre.Name == "GetMouldData")
                    {
                        // PC_Mould handles only GetMouldData; any other Name under this namespace
                        // falls through to the null result.
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            return PCModuleLogic.GetMouldData(SUserInfo, cre);
                        });
                    }
                }
                else if (cre.NameSpace == "FPC1003")
                {
                    if (cre.Name == "SetFPC1003Data")
                    {
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            // FPC1003 accepts only SetFPC1003Data.
                            return PCModuleLogic.SetFPC1003Data(SUserInfo, cre);
                        });
                    }
                }
                else if (cre.NameSpace == "FPC1004")
                {
                    if (cre.Name == "GetFPC1004LoadData")
                    {
                        // FPC1004 pairs a load with a save, each receiving the full request entity
                        // cre.
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            return PCModuleLogic.GetFPC1004LoadData(SUserInfo, cre);
                        });
                    }
                    else if (cre.Name == "SetFPC1004Data")
                    {
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            return PCModuleLogic.SetFPC1004Data(SUserInfo, cre);
                        });
                    }
                }

                #region FPC1101 模具检修登记单

                else if (cre.NameSpace == "FPC1101")
                {
                    // Several request names here differ from the logic method they reach, for
                    // example "seachbox_GetList" goes to GetMouldCheckedList. The client must send
                    // these exact spellings, because matching is literal.
                    if (cre.Name == "seachbox_GetList")
                    {
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            return PCModuleLogic.GetMouldCheckedList(SUserInfo, cre);
                        });
                    }
                    else if (cre.Name == "UpdateMouldChecked")
                    {
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            return PCModuleLogic.UpdateMouldChecked(SUserInfo, cre);
                        });
                    }
                    else if (cre.Name == "GetMouldCheckedInfoForUpdate")
                    {
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            return PCModuleLogic.GetMouldCheckedInfoForUpdate(SUserInfo, cre);
                        });
                    }
                    else if (cre.Name == "SaveMouldChecked")
                    {
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            return PCModuleLogic.SaveMouldChecked(SUserInfo, cre);
                        });
                    }
                    else if (cre.Name == "DisableMouldChecked")
                    {
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            return PCModuleLogic.DisableMouldChecked(SUserInfo, cre);
                        });
                    }
                    else if (cre.Name == "GetAllMouldCheckList")
                    {
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            return PCModuleLogic.GetAllMouldCheckList(SUserInfo, cre);
                        });

                    }
                    else if (cre.Name == "GetAllMouldCheckDetail")
                    {
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            return PCModuleLogic.GetAllMouldCheckDetail(SUserInfo, cre);
                        });
                    }
                    else if (cre.Name == "SaveClearMouldChecked")
                    {
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            return PCModuleLogic.SaveClearMouldChecked(SUserInfo, cre);
                        });
                    }
                }
                #endregion
                #region FPC1201 插件状态查询


                else if (cre.NameSpace == "FPC1201")
                {
                    // The FPC1201 namespace also routes the FPC1202, FPC1203 and FPC1204 request
                    // names. A client calling those operations must therefore send NameSpace
                    // "FPC1201".
                    if (cre.Name == "GetFPC1201QueryData")
                    {
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            return PCModuleLogic.GetFPC1201QueryData(this.SUserInfo, cre);
                        });
                    }
                    else if (cre.Name == "GetFPC1201QueryDetailData")
                    {
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            return PCModuleLogic.GetFPC1201QueryDetailData(this.SUserInfo, cre);
                        });
                    }

                    #region 插件维护

                    else if (cre.Name == "GetFPC1202LoadData")
                    {
                        sre = ServiceInvoker.Invoke(this, () =>
                        {
                            return PCModuleLogic.GetFPC1202LoadData(this.SUserInfo, cre);
                        });
                    }

                    #region 插件出入库
                    else if (cre.Name == "GetFPC1204Data")
                    {
                        // These branches return directly from inside the try instead of assigning
                        // sre, but the caller still receives the Invoke result. Their logic
                        // methods take cre first and SUserInfo second, the reverse of the order
                        // used elsewhere.
                        return ServiceInvoker.Invoke<ServiceResultEntity>(this, () =>
                        {
                            return PCModuleLogic.GetFPC1204Data(cre, this.SUserInfo);
                        });
                    }
                    else if (cre.Name == "SetFPC1204Data")
                    {
                        return ServiceInvoker.Invoke<ServiceResultEntity>(this, () =>
                        {
                            return PCModuleLogic.SetFPC1204Data(cre, this.SUserInfo);
                        });
                    }
                    #endregion
                    else if (cre.Name == "GetFPC1202Data")
                    {
                        // GetFPC1202Data and GetFPC1202LoadData are separate names reaching
                        // separate logic methods, so exact spelling decides which one runs.
                        return ServiceInvoker.Invoke<ServiceResultEntity>(this, () =>
                        {
                            return PCModuleLogic.GetFPC1202Data(cre, this.SUserInfo);
                        });
                    }
                    else if (cre.Name == "SetFPC1202Data")
                    {
                        return ServiceInvoker.Invoke<ServiceResultEntity>(this, () =>
                        {
                            return PCModuleLogic.SetFPC1202Data(cre, this.SUserInfo);
                        });

                    }
                    else if (cre.Name == "SetFPC1203Data")
                    {
                        // SetFPC1203Data is the last name checked. A Name under FPC1201 that
                        // matches none of these branches leaves sre null.
                        return ServiceInvoker.Invoke<ServiceResultEntity>(this, () =>
                        {
                            return PCModuleLogic.SetFPC1203Data(cre, this.SUserInfo);
                        });
                    }
                    #endregion
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Any exception raised during dispatch, including one from Invoke or from a null
                // cre, leaves the method here. No ServiceResultEntity is built for failures at
                // this level.
                throw ex;
            }
            // Reached by every branch that assigns sre and by every unmatched request. In the
            // unmatched case the value returned is null.
            return sre;
        }
        #endregion
    }
}
