using System;
using System.Collections.Generic;
using System.Data;

namespace Telbevan
{
    /// <summary>
    /// Contract for a database connection. Add, Delete and Update each take either an entity or a
    /// SQL string with positional parameters.
    /// </summary>
    public interface InterfaceConnection
    {
        string Name { get; set; }

        string Host { get; set; }

        string User { get; set; }

        string Password { get; set; }

        int Port { get; set; }

        string Catalog { get; set; }

        string Type { get; set; }

        /// <summary>
        /// 通过领域模型调用
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        int Add(Entity entity);

        /// <summary>
        /// 要求tableutil输出增加的sql
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="paramList"></param>
        /// <returns></returns>
        int Add(string sql, params object[] paramList);

        /// <summary>
        /// 通过领域模型调用
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        int Delete(Entity entity);

        /// <summary>
        /// 要求tableutil输出删除
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="paramList"></param>
        /// <returns></returns>
        int Delete(string sql, params object[] paramList);

        /// <summary>
        /// 通过领域模型调用
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        int Update(Entity entity);

        /// <summary>
        /// 要求tableutil输出更新
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="paramList"></param>
        /// <returns></returns>
        int Update(string sql, params object[] paramList);

        /// <summary>
        /// 返回单个值，常用于如读取单个count(*)
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="paramList"></param>
        /// <returns></returns>
        object GetScalar(string sql, params object[] paramList);

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="paramList"></param>
        /// <returns></returns>
        List<DataRow> GetDataList(string sql, params object[] paramList);

        /// <summary>
        /// 获取一行数据
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="paramList"></param>
        DataRow GetOne(string sql, params object[] paramList);

        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="paramList"></param>
        /// <returns></returns>
        Tuple<List<DataRow>, int, string> GetPageDataList(string sql, params object[] paramList);

        /// <summary>
        /// 利用阻隔拼接的参数生成分页sql语句
        /// </summary>
        /// <param name="tablename">表名</param>
        /// <param name="fields">字段名</param>
        /// <param name="wheres">可空</param>
        /// <param name="orderby">可空</param>
        /// <param name="limits">分页信息，first,per这种格式</param>
        /// <returns></returns>
        string GetPageSqlString(string tablename, string fields, string wheres, string orderby, string limits);

        /// <summary>
        /// The reader is IDisposable and stays tied to its open result, so the caller must dispose
        /// it.
        /// </summary>
        IDataReader GetReader(string sql, params object[] paramList);

        /// <summary>
        /// A DataSet holds the whole result in memory, unlike GetReader.
        /// </summary>
        DataSet GetDataSet(string sql, params object[] paramList);

    }
}
