/*
 * Storage contract: opened and closed explicitly, switchable on or off, and running SQL text that
 * returns a scalar, a row, a table or nothing.
 */
using System.Data;

using Engine.MultiThreading.Common;

namespace Engine.MultiThreading.Abstract
{
    public interface IStorageController
    {
        TaskSettings StorageSettings { get;}
        bool Enabled { get; set;}
        void OpenStorage();
        void CloseStorage();

        object GetScalarFromSql(string sql);
        void ExecuteSql(string sql);
        DataRow GetRowFromSql(string sql);
        DataTable GetTableFromSql(string sql);     
    }  
}
