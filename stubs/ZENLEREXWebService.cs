// Stand-in for the application server behind StaticVariable.sZENLEREXWebService: it runs, in process,
// the object codes that the supplier module sends ("<table>_QueryAll", "_QueryOne", "_Insert",
// "_Update", "_Delete") on System.Data tables kept in an XML data file. A unique key that is broken
// fails with Code "2601".
using System.Data;

namespace ZENLEREX.Win.Common
{
    public class ZENLEREXWebService
    {
        readonly string dataFile;
        readonly DataSet data = new DataSet("ZENLEREX");

        public ZENLEREXWebService(string dataFile)
        {
            this.dataFile = dataFile;
            DataTable users = data.Tables.Add("Gy_User");
            users.Columns.Add("UserCode");
            users.Columns.Add("UserName");
            users.Columns.Add("Rights");
            DataTable suppliers = data.Tables.Add("Gy_Supplier");
            suppliers.Columns.Add("SupplierCode");
            suppliers.Columns.Add("SupplierName");
            suppliers.Columns.Add("StopFlag", typeof(bool));
            suppliers.Columns.Add("Modifier");
            suppliers.Columns.Add("ModifyName");
            suppliers.Columns.Add("ModifyDate");
            suppliers.Constraints.Add(new UniqueConstraint(suppliers.Columns["SupplierCode"]));
            DataTable materials = data.Tables.Add("Cg_SupplierMaterial");
            materials.Columns.Add("SupplierMaterialID", typeof(int));
            materials.Columns.Add("SupplierCode");
            materials.Columns.Add("MaterialCode");
            materials.Columns.Add("IsDefault", typeof(bool));
            materials.Constraints.Add(new UniqueConstraint(new DataColumn[] { materials.Columns["SupplierCode"], materials.Columns["MaterialCode"] }));
            data.ReadXml(dataFile, XmlReadMode.IgnoreSchema);
            data.AcceptChanges();
        }

        /// <summary>
        /// Runs the object named by the request's first table on the table its code names; the key of
        /// each table is its first column. The answer holds "BaseSetDataTable", "CurrentID" or, on failure,
        /// "Exception".
        /// </summary>
        public bool Execute(DataSet request, out DataSet response)
        {
            response = new DataSet();
            string objectCode = request.Tables[0].Rows[0][0].ToString();
            int split = objectCode.LastIndexOf('_');
            DataTable table = split > 0 ? data.Tables[objectCode.Substring(0, split)] : null;
            try
            {
                switch (table == null ? "" : objectCode.Substring(split + 1))
                {
                    case "QueryAll":
                    case "QueryOne":
                        DataTable found = table.Clone();
                        found.TableName = "BaseSetDataTable";
                        found.Constraints.Clear();
                        foreach (DataRow row in table.Select())
                            if (Matches(row, request.Tables["QueryCondition"])) found.ImportRow(row);
                        response.Tables.Add(found);
                        return true;
                    case "Insert":
                        DataRow added = table.NewRow();
                        CopyValues(request.Tables[1].Rows[0], added);
                        if (table.Columns[0].DataType == typeof(int))
                            added[0] = (table.Compute("max(" + table.Columns[0].ColumnName + ")", "") as int? ?? 0) + 1;
                        table.Rows.Add(added);
                        Save();
                        DataTable currentID = response.Tables.Add("CurrentID");
                        currentID.Columns.Add("Value");
                        currentID.Rows.Add(added[0].ToString());
                        return true;
                    case "Update":
                        DataRow source = request.Tables[1].Rows[0];
                        foreach (DataRow row in table.Select())
                        {
                            if (row[0].ToString() != source[table.Columns[0].ColumnName].ToString()) continue;
                            CopyValues(source, row);
                            Save();
                            return true;
                        }
                        return Fail(response, "1", "当前记录已被删除！");
                    case "Delete":
                        foreach (DataRow row in table.Select())
                            if (Matches(row, request.Tables["QueryCondition"])) row.Delete();
                        Save();
                        return true;
                }
                return Fail(response, "1", "未知的服务对象：" + objectCode);
            }
            catch (ConstraintException)
            {
                data.RejectChanges();
                return Fail(response, "2601", "已存在相同编码的记录，不能重复保存！");
            }
        }

        static bool Matches(DataRow row, DataTable condition)
        {
            if (condition != null)
                foreach (DataRow term in condition.Rows)
                    if (row[term["Name"].ToString()].ToString() != term["Value"].ToString()) return false;
            return true;
        }

        static void CopyValues(DataRow source, DataRow target)
        {
            foreach (DataColumn column in target.Table.Columns)
                if (source.Table.Columns.Contains(column.ColumnName))
                    target[column] = source[column.ColumnName];
        }

        void Save()
        {
            data.AcceptChanges();
            data.WriteXml(dataFile);
        }

        static bool Fail(DataSet response, string code, string message)
        {
            DataTable exception = response.Tables.Add("Exception");
            exception.Columns.Add("Code");
            exception.Columns.Add("Message");
            exception.Rows.Add(code, message);
            return false;
        }
    }
}
