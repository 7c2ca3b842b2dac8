/*
 * Exercises SystemModuleService's defect master data against a real database: defect types,
 * defects, positions, semi-check defects and positions, fines, deductions, and the relation rows
 * that join them. Each test logs in to a freshly inserted account, so rows from other runs cannot
 * match its queries. A table is read through a Get method, one row is appended with Add, and the
 * edited table goes back to the matching Save method, whose result is the number of rows written.
 * The tests also pin ValueFlag filtering, account isolation, deletion of removed rows and the
 * undoing of a relation save whose second part fails.
 */
using System;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Xunit;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    public class SystemDefectTests
    {
        private static string NewCode()
        {
            // The first 12 of the 32 hex digits of a new GUID make a code that is unique per call
            // and short enough for the code columns.
            return Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        /// <summary>
        /// 服务，登录在一个新账套中
        /// </summary>
        private static SystemModuleService NewAccount()
        {
            string code = NewCode();
            // The insert and last_insert_id run as one command, so the new AccountID comes back
            // from the same connection; both placeholders take the same code.
            int id = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_MST_Account (AccountCode, AccountName) values (?, ?); select last_insert_id()", code, code));
            // Only the account changes between calls; user 1 with code admin is reused for every
            // one.
            return PassedCheck.As(new SystemModuleService(), new SUserInfo { AccountID = id, AccountCode = code, UserID = 1, UserCode = "admin" });
        }

        /// <summary>
        /// 在读出的表中加一行（列名、值交替），返回该表
        /// </summary>
        private static DataTable Add(DataSet ds, params object[] nameValues)
        {
            // NewRow on the table the service read keeps its schema, so Save gets back the shape
            // it handed out; arguments alternate name, value, e.g. ("DefectCode", "D1") sets
            // DefectCode to D1, and an odd count throws at nameValues[i + 1].
            DataRow row = ds.Tables[0].NewRow();
            for (int i = 0; i < nameValues.Length; i += 2)
                row[(string)nameValues[i]] = nameValues[i + 1];
            ds.Tables[0].Rows.Add(row);
            return ds.Tables[0];
        }

        private static DataRow Only(DataSet ds)
        {
            // Assert.Single fails unless exactly one row exists, so this both checks the count and
            // returns that row.
            return (DataRow)Assert.Single(ds.Tables[0].Rows);
        }

        [Fact]
        public void DefectsKeepTheirTypeAndPositionsTheirValidity()
        {
            SystemModuleService service = NewAccount();
            Assert.Equal(1, service.SaveDefectTypeData(Add(service.GetAllDefectTypeInfo(), "DefectTypeCode", "T1", "DefectTypeName", "开裂类")));
            // The type ID is read back from the database because the saved table does not receive
            // it.
            object typeID = Only(service.GetAllDefectTypeInfo())["DefectTypeID"];
            Assert.Equal(1, service.SaveDefectData(Add(service.GetAllDefectInfo(), "DefectCode", "D1", "DefectName", "裂", "DefectTypeID", typeID)));
            // The defect list is expected to carry the type name joined through DefectTypeID.
            Assert.Equal("开裂类", Only(service.GetAllDefectInfo())["DefectTypeName"]);
            // A defect saved without a ValueFlag is still expected in GetDefect's list.
            Assert.Equal("D1", Only(service.GetDefect())["DefectCode"]);

            Assert.Equal(1, service.SaveDefectPositionsData(Add(service.GetAllDefectPositionInfo(), "DefectPositionCode", "P1", "DefectPositionName", "底", "ValueFlag", 0)));
            // GetDefectPositionData filters on ValueFlag: 1 finds nothing, because P1 was saved
            // with 0.
            Assert.Empty(service.GetDefectPositionData(1).Tables[0].Rows);
            Assert.Equal("P1", Only(service.GetDefectPositionData(0))["DefectPositionCode"]);
        }

        [Fact]
        public void SemiCheckDefectsNameTheirCheckType()
        {
            SystemModuleService service = NewAccount();
            string type = NewCode();
            // Check types are inserted without an AccountID, so a unique name is needed to pick
            // this row out from the others.
            object typeID = DbHelper.ExecuteScalar("insert into TP_SYS_SemiCheckType (SemiCheckTypeName) values (?); select last_insert_id()", type);
            // NewCode yields only hex digits, so the name can be quoted in the Select filter
            // without escaping.
            Assert.Single(service.GetSemiCheckType().Tables[0].Select("SemiCheckTypeName = '" + type + "'"));
            // A pre-existing check type with ID 2 and a fixed name is expected alongside the ones
            // tests add.
            Assert.Equal("复检", Assert.Single(service.GetSemiCheckType().Tables[0].Select("SemiCheckTypeID = 2"))["SemiCheckTypeName"]);

            Assert.Equal(1, service.SaveSemicheckDefect(Add(service.GetAllSemicheckDefect(), "SemiCheckTypeID", typeID, "DefectCode", "S1", "DefectName", "变形")));
            Assert.Equal(type, Only(service.GetAllSemicheckDefect())["SemiCheckTypeName"]);
            Assert.Equal(1, service.SaveScdefectPosition(Add(service.GetAllScdefectPosition(), "DefectPositionCode", "SP1", "DefectPositionName", "边")));
            Assert.Equal("边", Only(service.GetAllScdefectPosition())["DefectPositionName"]);
        }

        [Fact]
        public void RelationGroupsTieDefectsToFinesAndDeductions()
        {
            SystemModuleService service = NewAccount();
            // These four saves only set up rows, so their counts are not checked.
            service.SaveDefectData(Add(service.GetAllDefectInfo(), "DefectCode", "D1", "DefectName", "裂"));
            service.SaveDefectPositionsData(Add(service.GetAllDefectPositionInfo(), "DefectPositionCode", "P1", "DefectPositionName", "底"));
            service.SaveDefectFineData(Add(service.GetAllDefectFine(), "DefectFineCode", "F1", "DefectFineValue", "5"));
            service.SaveDefectDeduction(Add(service.GetAllDefectDeduction(), "DefectDeductionCode", "K1", "DefectDeductionNum", 1.5m));
            object defectID = Only(service.GetAllDefectInfo())["DefectID"], positionID = Only(service.GetAllDefectPositionInfo())["DefectPositionID"];

            // SaveDefectRelation writes the fine-relation table and the deduction-relation table
            // together and returns their combined count, 1 + 1 = 2.
            Assert.Equal(2, service.SaveDefectRelation(
                Add(service.GetAllDefectFineRelation(), "DefectFineID", Only(service.GetAllDefectFine())["DefectFineID"], "DefectID", defectID, "DefectPositionID", positionID),
                Add(service.GetAllDefectDeductionRelation(), "DefectDeductionID", Only(service.GetAllDefectDeduction())["DefectDeductionID"], "DefectID", defectID)));
            DataRow fine = Only(service.GetAllDefectFineRelation()), deduction = Only(service.GetAllDefectDeductionRelation());
            Assert.Equal("5", fine["DefectFineValue"]);
            Assert.Equal("底", fine["DefectPositionName"]);
            Assert.Equal(1.5m, deduction["DefectDeductionNum"]);
            Assert.Equal("裂", deduction["DefectName"]);
            // The deduction relation has no position, so its joined position name is DBNull.
            Assert.Equal(DBNull.Value, deduction["DefectPositionName"]);
        }

        [Fact]
        public void SaveWritesOnlyEditedRowsAndDeletesRemovedOnes()
        {
            SystemModuleService service = NewAccount();
            service.SaveDefectData(Add(service.GetAllDefectInfo(), "DefectCode", "D1", "DefectName", "裂"));
            DataTable table = Add(service.GetAllDefectInfo(), "DefectCode", "D2", "DefectName", "脏");
            // D1 is now Modified and D2 Added, so the save writes two rows.
            table.Rows[0]["ValueFlag"] = 0;
            Assert.Equal(2, service.SaveDefectData(table));
            // Setting ValueFlag to 0 moves D1 into the invalid list and leaves D2 as the only
            // valid defect.
            Assert.Equal("D1", Only(service.GetDefectData(0))["DefectCode"]);
            Assert.Equal("D2", Only(service.GetDefect())["DefectCode"]);

            // A fresh read leaves every row Unchanged, so only the deletion below counts toward
            // the result.
            table = service.GetAllDefectInfo().Tables[0];
            // Rows[0] is D1 here, since D2 is the one left afterwards.
            table.Rows[0].Delete();
            Assert.Equal(1, service.SaveDefectData(table));
            Assert.Equal("D2", Only(service.GetAllDefectInfo())["DefectCode"]);
        }

        [Fact]
        public void AnotherAccountNeitherSeesNorChangesTheRows()
        {
            SystemModuleService mine = NewAccount(), other = NewAccount();
            mine.SaveDefectFineData(Add(mine.GetAllDefectFine(), "DefectFineCode", "F1", "DefectFineValue", "5"));
            Assert.Empty(other.GetAllDefectFine().Tables[0].Rows);

            DataTable table = mine.GetAllDefectFine().Tables[0];
            table.Rows[0]["DefectFineValue"] = "9";
            // The other account's save of this account's modified row writes nothing, returns 0,
            // and leaves the value at 5.
            Assert.Equal(0, other.SaveDefectFineData(table));
            Assert.Equal("5", Only(mine.GetAllDefectFine())["DefectFineValue"]);
        }

        [Fact]
        public void AFailedDeductionRelationUndoesTheFineRelation()
        {
            SystemModuleService service = NewAccount();
            // The fine row points at IDs 1, and the deduction row carries only DefectDeductionID.
            DataTable fines = Add(service.GetAllDefectFineRelation(), "DefectFineID", 1, "DefectID", 1);
            DataTable deductions = Add(service.GetAllDefectDeductionRelation(), "DefectDeductionID", 1);
            Assert.ThrowsAny<Exception>(() => service.SaveDefectRelation(fines, deductions));
            // count(*) comes back as a 64-bit value, so the expected value must be 0L; a boxed int
            // 0 would not compare equal.
            Assert.Equal(0L, DbHelper.ExecuteScalar("select count(*) from TP_MST_DefectFineRelation where AccountID = ?", service.SUserInfo.AccountID));
        }
    }
}
