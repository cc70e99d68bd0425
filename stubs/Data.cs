// Replacement for the SysaTro framework (SysaTro.Lib.Data.Abstractions, SysaTro.Lib.Data.Core): the
// database context over one SQLite connection, the repositories' base class and their entity set.
// A table per entity type, created on first use: the class name less "Entity", a column per public
// read/write property, Id the auto-numbered key.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Dapper;
using Microsoft.Data.Sqlite;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Abstractions.SqlQueryable;

namespace SysaTro.Lib.Data.Abstractions
{
    public interface IDbContextOptions
    {
        string ConnectionString { get; }
    }

    public interface IDbContext
    {
    }

    public interface IRepository<TEntity>
    {
        /// <summary>Stores the entity as a new row and sets its Id.</summary>
        Task AddAsync(TEntity entity);
    }
}

namespace SysaTro.Lib.Data.Core
{
    public class DbContextOptions : IDbContextOptions
    {
        public string ConnectionString { get; set; }
    }

    public class DbContext : IDbContext
    {
        private readonly HashSet<Type> _created = new HashSet<Type>();

        public DbContext(IDbContextOptions options)
        {
            Connection = new SqliteConnection(options.ConnectionString);
            Connection.Open();
        }

        public SqliteConnection Connection { get; }

        private static IEnumerable<PropertyInfo> Columns(Type type) =>
            type.GetProperties().Where(p => p.CanRead && p.CanWrite && p.Name != "Id" && Affinity(p.PropertyType) != null);

        private static string Affinity(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
                return "NUMERIC";
            if (type.IsPrimitive || type.IsEnum)
                return "INTEGER";
            return type == typeof(string) || type == typeof(DateTime) ? "TEXT" : null;
        }

        internal string Table(Type type)
        {
            var name = type.Name.EndsWith("Entity") ? type.Name.Substring(0, type.Name.Length - 6) : type.Name;
            if (_created.Add(type))
                Connection.Execute($"CREATE TABLE IF NOT EXISTS [{name}] (Id INTEGER PRIMARY KEY AUTOINCREMENT"
                    + string.Concat(Columns(type).Select(p => $", [{p.Name}] {Affinity(p.PropertyType)}")) + ")");
            return name;
        }

        internal List<object> Rows(Type type)
        {
            var rows = new List<object>();
            using var reader = Connection.ExecuteReader($"SELECT * FROM [{Table(type)}]");
            while (reader.Read())
            {
                var entity = Activator.CreateInstance(type);
                for (var i = 0; i < reader.FieldCount; i++)
                    QueryBody.Assign(entity, reader.GetName(i), reader.GetValue(i));
                rows.Add(entity);
            }
            return rows;
        }

        internal async Task AddAsync(object entity)
        {
            var columns = Columns(entity.GetType()).Select(p => p.Name).ToList();
            var id = await Connection.ExecuteScalarAsync<long>(
                $"INSERT INTO [{Table(entity.GetType())}] ({string.Join(", ", columns.Select(c => $"[{c}]"))}) "
                + $"VALUES ({string.Join(", ", columns.Select(c => "@" + c))}); SELECT last_insert_rowid();", entity);
            QueryBody.Assign(entity, "Id", id);
        }
    }

    public class DbSet<TEntity>
    {
        private readonly DbContext _context;

        internal DbSet(DbContext context) => _context = context;

        public INetSqlQueryable<TEntity> Find(Expression<Func<TEntity, bool>> expression, bool noLock = true) => Find(noLock).Where(expression);

        public INetSqlQueryable<TEntity> Find(bool noLock = true, bool forUpdate = false) =>
            new NetSqlQueryable<TEntity>(new QueryBody(_context, typeof(TEntity)));

        /// <summary>Raw SQL on the same connection; SQL Server's [db].[dbo]. prefixes are dropped.</summary>
        public async Task<IEnumerable<T>> QueryAsync<T>(string sql, object param = null)
        {
            _context.Table(typeof(TEntity));
            var rows = await _context.Connection.QueryAsync<T>(Regex.Replace(sql, @"\[[^\]]*\]\.\[dbo\]\.", ""), param);
            return rows.ToList();
        }

        internal Task AddAsync(TEntity entity) => _context.AddAsync(entity);
    }

    public abstract class RepositoryAbstract<TEntity> : IRepository<TEntity>
    {
        protected RepositoryAbstract(IDbContext context) => Db = new DbSet<TEntity>((DbContext)context);

        protected DbSet<TEntity> Db { get; }

        public Task AddAsync(TEntity entity) => Db.AddAsync(entity);
    }
}
