/*
 * Reads a typed column value from a row, and returns default(T), such as 0 for int or null for
 * string, when the column is absent.
 */
using System.Data;
using System.Linq;

namespace WebApi.Helpers
{
    public static class DataRowExtension
    {
        public static T GetValue<T>(this DataRow linha, string columnName)
        {
            if (linha.Table.Columns.Contains(columnName)) return linha.Field<T>(columnName);
            return default;
        }
    }
}
