using Microsoft.Data.Sqlite;
using PrivoRo.Models.Common;
using PrivoRo.Utilities;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace PrivoRo.DataAccessLayer
{
    /// <summary>
    /// The data layer's one way to the database: SQLite on the "PrivoRo" connection string. It applies Schema.sql
    /// once per database, binds the values of a command to @p0, @p1, ... in their order, and maps the columns of a
    /// row onto the properties of the same name.
    /// </summary>
    public static class DbHelper
    {
        public const int PageSize = 10;
        private static readonly HashSet<string> _PreparedDatabases = new HashSet<string>();

        public static SqliteConnection Open()
        {
            string _ConnectionString = ConfigurationManager.ConnectionStrings["PrivoRo"].ConnectionString;
            SqliteConnection _Connection = new SqliteConnection(_ConnectionString);
            _Connection.Open();
            lock (_PreparedDatabases)
            {
                if (!_PreparedDatabases.Contains(_ConnectionString))
                {
                    using (Stream _Schema = typeof(DbHelper).Assembly.GetManifestResourceStream("PrivoRo.Schema.sql"))
                    using (StreamReader _Reader = new StreamReader(_Schema))
                    using (SqliteCommand _Command = new SqliteCommand(_Reader.ReadToEnd(), _Connection))
                    {
                        _Command.ExecuteNonQuery();
                    }
                    _PreparedDatabases.Add(_ConnectionString);
                }
            }
            return _Connection;
        }

        /// <summary>Runs the statements and returns the count of rows they changed.</summary>
        public static int Execute(string Sql, params object[] Values)
        {
            using (SqliteConnection _Connection = Open())
            using (SqliteCommand _Command = CreateCommand(_Connection, Sql, Values))
            {
                return _Command.ExecuteNonQuery();
            }
        }

        /// <summary>The first column of the first row, or default(T) when there is none.</summary>
        public static T Scalar<T>(string Sql, params object[] Values)
        {
            using (SqliteConnection _Connection = Open())
            using (SqliteCommand _Command = CreateCommand(_Connection, Sql, Values))
            {
                return (T)ConvertValue(_Command.ExecuteScalar(), typeof(T));
            }
        }

        /// <summary>Every row, as T: a plain value from the first column, or an object filled by column names.</summary>
        public static List<T> Query<T>(string Sql, params object[] Values)
        {
            List<T> _Rows = new List<T>();
            using (SqliteConnection _Connection = Open())
            using (SqliteCommand _Command = CreateCommand(_Connection, Sql, Values))
            using (SqliteDataReader _Reader = _Command.ExecuteReader())
            {
                bool _IsPlainValue = typeof(T).IsValueType || typeof(T) == typeof(string);
                while (_Reader.Read())
                {
                    if (_IsPlainValue)
                    {
                        _Rows.Add((T)ConvertValue(_Reader.GetValue(0), typeof(T)));
                        continue;
                    }
                    T _Row = Activator.CreateInstance<T>();
                    for (int i = 0; i < _Reader.FieldCount; i++)
                    {
                        PropertyInfo _Property = typeof(T).GetProperty(_Reader.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                        if (_Property != null && _Property.CanWrite && !_Reader.IsDBNull(i))
                        {
                            _Property.SetValue(_Row, ConvertValue(_Reader.GetValue(i), _Property.PropertyType));
                        }
                    }
                    _Rows.Add(_Row);
                }
            }
            return _Rows;
        }

        /// <summary>The first row, or default(T) when there is none.</summary>
        public static T Single<T>(string Sql, params object[] Values)
        {
            List<T> _Rows = Query<T>(Sql, Values);
            return _Rows.Count > 0 ? _Rows[0] : default(T);
        }

        /// <summary>Page PageIndex (from 1) of the rows, with LatestCount set to the count of all of them.</summary>
        public static CommonPagingResultContainer<List<T>> Page<T>(string Sql, int PageIndex, params object[] Values)
        {
            int _Offset = (Math.Max(PageIndex, 1) - 1) * PageSize;
            return new CommonPagingResultContainer<List<T>>()
            {
                SearchResult = Query<T>(Sql + " LIMIT " + PageSize + " OFFSET " + _Offset, Values),
                PageIndex = PageIndex,
                LatestCount = Scalar<int>("SELECT COUNT(*) FROM (" + Sql + ")", Values)
            };
        }

        public static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public static CommonServiceResponse<T> Success<T>(T Value)
        {
            return new CommonServiceResponse<T>() { Result = (int)ServiceResult.Success, Result_value = Value };
        }

        public static CommonServiceResponse<T> Refused<T>(string ErrorText)
        {
            return new CommonServiceResponse<T>() { Result = (int)ServiceResult.Failure, Error_value = new CommonCustomError() { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ErrorText } };
        }

        /// <summary>Success with the value, or refused with the text when there is no value.</summary>
        public static CommonServiceResponse<T> Found<T>(T Value, string NotFoundText)
        {
            return Value == null ? Refused<T>(NotFoundText) : Success(Value);
        }

        /// <summary>Success when a row was changed, else refused with the text.</summary>
        public static CommonServiceResponse<bool> Changed(int ChangedRows, string NotChangedText)
        {
            return ChangedRows > 0 ? Success(true) : Refused<bool>(NotChangedText);
        }

        private static SqliteCommand CreateCommand(SqliteConnection Connection, string Sql, object[] Values)
        {
            SqliteCommand _Command = new SqliteCommand(Sql, Connection);
            for (int i = 0; i < Values.Length; i++)
            {
                object _Value = Values[i] is Enum ? Convert.ToInt64(Values[i]) : Values[i];
                _Command.Parameters.AddWithValue("@p" + i, _Value ?? DBNull.Value);
            }
            return _Command;
        }

        private static object ConvertValue(object Value, Type TargetType)
        {
            Type _Type = Nullable.GetUnderlyingType(TargetType) ?? TargetType;
            if (Value == null || Value is DBNull)
            {
                return TargetType.IsValueType ? Activator.CreateInstance(TargetType) : null;
            }
            if (_Type.IsEnum)
            {
                return Enum.ToObject(_Type, Convert.ToInt64(Value));
            }
            if (_Type == typeof(bool))
            {
                return Convert.ToInt64(Value) != 0;
            }
            return Convert.ChangeType(Value, _Type, CultureInfo.InvariantCulture);
        }
    }
}
