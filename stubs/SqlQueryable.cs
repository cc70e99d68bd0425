// Replacement for the SysaTro framework (SysaTro.Lib.Data.Abstractions.SqlQueryable): the query the
// repositories build. Every call adds to one shared QueryBody and returns it; a join returns a wider
// view of the same body. Rows come from SQLite; joins, filters, order, paging and the Select's
// shaping of the root entity run here. As SQL Server and Dapper do: a comparison that reads a NULL is not
// true, text compares ignore case, and a null in the Select leaves the property as an earlier member set it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions.Pagination;
using SysaTro.Lib.Data.Core;

namespace SysaTro.Lib.Data.Abstractions.SqlQueryable
{
    /// <summary>What every view of a query returns: rows of its root entity.</summary>
    public interface INetSqlQueryableBase<T1>
    {
        QueryBody Body { get; }
        Task<IList<T1>> ToListAsync() => Task.FromResult(ToList());
        IList<T1> ToList() => Body.ToList<T1>(null);
        T1 First() => ToList().FirstOrDefault();
        Task<long> CountAsync() => Task.FromResult((long)Body.Rows().Count);
        Task<bool> ExistsAsync() => Task.FromResult(Body.Rows().Count > 0);
        Task<IList<T1>> PaginationAsync(Paging paging) => Task.FromResult(Body.ToList<T1>(paging));
    }

    public interface INetSqlQueryable<T1> : INetSqlQueryableBase<T1>
    {
        INetSqlQueryable<T1> Where(Expression<Func<T1, bool>> expression) { Body.Where(expression); return this; }
        INetSqlQueryable<T1> WhereIf(bool condition, Expression<Func<T1, bool>> expression) => condition ? Where(expression) : this;
        INetSqlQueryable<T1> WhereIf(bool condition, Expression<Func<T1, bool>> expression, Expression<Func<T1, bool>> elseExpression) => Where(condition ? expression : elseExpression);
        INetSqlQueryable<T1> WhereNotNull(object value, Expression<Func<T1, bool>> expression) => WhereIf(QueryBody.HasValue(value), expression);
        INetSqlQueryable<T1, T2> LeftJoin<T2>(Expression<Func<T1, T2, bool>> on, string tableName = null, bool autoNull = true, bool isNullEnable = true) => new NetSqlQueryable<T1, T2>(Body.Join(typeof(T2), on, false));
        INetSqlQueryable<T1, T2> InnerJoin<T2>(Expression<Func<T1, T2, bool>> on, string tableName = null, bool noLock = true) => new NetSqlQueryable<T1, T2>(Body.Join(typeof(T2), on, true));
        INetSqlQueryable<T1> OrderBy<TKey>(Expression<Func<T1, TKey>> key) { Body.Order(key, false); return this; }
        INetSqlQueryable<T1> OrderByDescending<TKey>(Expression<Func<T1, TKey>> key) { Body.Order(key, true); return this; }
        INetSqlQueryable<T1> Select<TResult>(Expression<Func<T1, TResult>> selector) { Body.Select(selector); return this; }
    }

    internal class NetSqlQueryable<T1>(QueryBody body) : INetSqlQueryable<T1>
    {
        public QueryBody Body => body;
    }

    public interface INetSqlQueryable<T1, T2> : INetSqlQueryableBase<T1>
    {
        INetSqlQueryable<T1, T2> Where(Expression<Func<T1, T2, bool>> expression) { Body.Where(expression); return this; }
        INetSqlQueryable<T1, T2> WhereIf(bool condition, Expression<Func<T1, T2, bool>> expression) => condition ? Where(expression) : this;
        INetSqlQueryable<T1, T2> WhereIf(bool condition, Expression<Func<T1, T2, bool>> expression, Expression<Func<T1, T2, bool>> elseExpression) => Where(condition ? expression : elseExpression);
        INetSqlQueryable<T1, T2> WhereNotNull(object value, Expression<Func<T1, T2, bool>> expression) => WhereIf(QueryBody.HasValue(value), expression);
        INetSqlQueryable<T1, T2, T3> LeftJoin<T3>(Expression<Func<T1, T2, T3, bool>> on, string tableName = null, bool autoNull = true, bool isNullEnable = true) => new NetSqlQueryable<T1, T2, T3>(Body.Join(typeof(T3), on, false));
        INetSqlQueryable<T1, T2, T3> InnerJoin<T3>(Expression<Func<T1, T2, T3, bool>> on, string tableName = null, bool noLock = true) => new NetSqlQueryable<T1, T2, T3>(Body.Join(typeof(T3), on, true));
        INetSqlQueryable<T1, T2> OrderBy<TKey>(Expression<Func<T1, T2, TKey>> key) { Body.Order(key, false); return this; }
        INetSqlQueryable<T1, T2> OrderByDescending<TKey>(Expression<Func<T1, T2, TKey>> key) { Body.Order(key, true); return this; }
        INetSqlQueryable<T1, T2> Select<TResult>(Expression<Func<T1, T2, TResult>> selector) { Body.Select(selector); return this; }
    }

    internal class NetSqlQueryable<T1, T2>(QueryBody body) : INetSqlQueryable<T1, T2>
    {
        public QueryBody Body => body;
    }

    public interface INetSqlQueryable<T1, T2, T3> : INetSqlQueryableBase<T1>
    {
        INetSqlQueryable<T1, T2, T3> Where(Expression<Func<T1, T2, T3, bool>> expression) { Body.Where(expression); return this; }
        INetSqlQueryable<T1, T2, T3> WhereIf(bool condition, Expression<Func<T1, T2, T3, bool>> expression) => condition ? Where(expression) : this;
        INetSqlQueryable<T1, T2, T3> WhereIf(bool condition, Expression<Func<T1, T2, T3, bool>> expression, Expression<Func<T1, T2, T3, bool>> elseExpression) => Where(condition ? expression : elseExpression);
        INetSqlQueryable<T1, T2, T3> WhereNotNull(object value, Expression<Func<T1, T2, T3, bool>> expression) => WhereIf(QueryBody.HasValue(value), expression);
        INetSqlQueryable<T1, T2, T3, T4> LeftJoin<T4>(Expression<Func<T1, T2, T3, T4, bool>> on, string tableName = null, bool autoNull = true, bool isNullEnable = true) => new NetSqlQueryable<T1, T2, T3, T4>(Body.Join(typeof(T4), on, false));
        INetSqlQueryable<T1, T2, T3, T4> InnerJoin<T4>(Expression<Func<T1, T2, T3, T4, bool>> on, string tableName = null, bool noLock = true) => new NetSqlQueryable<T1, T2, T3, T4>(Body.Join(typeof(T4), on, true));
        INetSqlQueryable<T1, T2, T3> OrderBy<TKey>(Expression<Func<T1, T2, T3, TKey>> key) { Body.Order(key, false); return this; }
        INetSqlQueryable<T1, T2, T3> OrderByDescending<TKey>(Expression<Func<T1, T2, T3, TKey>> key) { Body.Order(key, true); return this; }
        INetSqlQueryable<T1, T2, T3> Select<TResult>(Expression<Func<T1, T2, T3, TResult>> selector) { Body.Select(selector); return this; }
    }

    internal class NetSqlQueryable<T1, T2, T3>(QueryBody body) : INetSqlQueryable<T1, T2, T3>
    {
        public QueryBody Body => body;
    }

    public interface INetSqlQueryable<T1, T2, T3, T4> : INetSqlQueryableBase<T1>
    {
        INetSqlQueryable<T1, T2, T3, T4> Where(Expression<Func<T1, T2, T3, T4, bool>> expression) { Body.Where(expression); return this; }
        INetSqlQueryable<T1, T2, T3, T4> WhereIf(bool condition, Expression<Func<T1, T2, T3, T4, bool>> expression) => condition ? Where(expression) : this;
        INetSqlQueryable<T1, T2, T3, T4> WhereIf(bool condition, Expression<Func<T1, T2, T3, T4, bool>> expression, Expression<Func<T1, T2, T3, T4, bool>> elseExpression) => Where(condition ? expression : elseExpression);
        INetSqlQueryable<T1, T2, T3, T4> WhereNotNull(object value, Expression<Func<T1, T2, T3, T4, bool>> expression) => WhereIf(QueryBody.HasValue(value), expression);
        INetSqlQueryable<T1, T2, T3, T4, T5> LeftJoin<T5>(Expression<Func<T1, T2, T3, T4, T5, bool>> on, string tableName = null, bool autoNull = true, bool isNullEnable = true) => new NetSqlQueryable<T1, T2, T3, T4, T5>(Body.Join(typeof(T5), on, false));
        INetSqlQueryable<T1, T2, T3, T4, T5> InnerJoin<T5>(Expression<Func<T1, T2, T3, T4, T5, bool>> on, string tableName = null, bool noLock = true) => new NetSqlQueryable<T1, T2, T3, T4, T5>(Body.Join(typeof(T5), on, true));
        INetSqlQueryable<T1, T2, T3, T4> OrderBy<TKey>(Expression<Func<T1, T2, T3, T4, TKey>> key) { Body.Order(key, false); return this; }
        INetSqlQueryable<T1, T2, T3, T4> OrderByDescending<TKey>(Expression<Func<T1, T2, T3, T4, TKey>> key) { Body.Order(key, true); return this; }
        INetSqlQueryable<T1, T2, T3, T4> Select<TResult>(Expression<Func<T1, T2, T3, T4, TResult>> selector) { Body.Select(selector); return this; }
    }

    internal class NetSqlQueryable<T1, T2, T3, T4>(QueryBody body) : INetSqlQueryable<T1, T2, T3, T4>
    {
        public QueryBody Body => body;
    }

    public interface INetSqlQueryable<T1, T2, T3, T4, T5> : INetSqlQueryableBase<T1>
    {
        INetSqlQueryable<T1, T2, T3, T4, T5> Where(Expression<Func<T1, T2, T3, T4, T5, bool>> expression) { Body.Where(expression); return this; }
        INetSqlQueryable<T1, T2, T3, T4, T5> WhereIf(bool condition, Expression<Func<T1, T2, T3, T4, T5, bool>> expression) => condition ? Where(expression) : this;
        INetSqlQueryable<T1, T2, T3, T4, T5> WhereIf(bool condition, Expression<Func<T1, T2, T3, T4, T5, bool>> expression, Expression<Func<T1, T2, T3, T4, T5, bool>> elseExpression) => Where(condition ? expression : elseExpression);
        INetSqlQueryable<T1, T2, T3, T4, T5> WhereNotNull(object value, Expression<Func<T1, T2, T3, T4, T5, bool>> expression) => WhereIf(QueryBody.HasValue(value), expression);
        INetSqlQueryable<T1, T2, T3, T4, T5, T6> LeftJoin<T6>(Expression<Func<T1, T2, T3, T4, T5, T6, bool>> on, string tableName = null, bool autoNull = true, bool isNullEnable = true) => new NetSqlQueryable<T1, T2, T3, T4, T5, T6>(Body.Join(typeof(T6), on, false));
        INetSqlQueryable<T1, T2, T3, T4, T5, T6> InnerJoin<T6>(Expression<Func<T1, T2, T3, T4, T5, T6, bool>> on, string tableName = null, bool noLock = true) => new NetSqlQueryable<T1, T2, T3, T4, T5, T6>(Body.Join(typeof(T6), on, true));
        INetSqlQueryable<T1, T2, T3, T4, T5> OrderBy<TKey>(Expression<Func<T1, T2, T3, T4, T5, TKey>> key) { Body.Order(key, false); return this; }
        INetSqlQueryable<T1, T2, T3, T4, T5> OrderByDescending<TKey>(Expression<Func<T1, T2, T3, T4, T5, TKey>> key) { Body.Order(key, true); return this; }
        INetSqlQueryable<T1, T2, T3, T4, T5> Select<TResult>(Expression<Func<T1, T2, T3, T4, T5, TResult>> selector) { Body.Select(selector); return this; }
    }

    internal class NetSqlQueryable<T1, T2, T3, T4, T5>(QueryBody body) : INetSqlQueryable<T1, T2, T3, T4, T5>
    {
        public QueryBody Body => body;
    }

    public interface INetSqlQueryable<T1, T2, T3, T4, T5, T6> : INetSqlQueryableBase<T1>
    {
        INetSqlQueryable<T1, T2, T3, T4, T5, T6> Where(Expression<Func<T1, T2, T3, T4, T5, T6, bool>> expression) { Body.Where(expression); return this; }
        INetSqlQueryable<T1, T2, T3, T4, T5, T6> WhereIf(bool condition, Expression<Func<T1, T2, T3, T4, T5, T6, bool>> expression) => condition ? Where(expression) : this;
        INetSqlQueryable<T1, T2, T3, T4, T5, T6> WhereIf(bool condition, Expression<Func<T1, T2, T3, T4, T5, T6, bool>> expression, Expression<Func<T1, T2, T3, T4, T5, T6, bool>> elseExpression) => Where(condition ? expression : elseExpression);
        INetSqlQueryable<T1, T2, T3, T4, T5, T6> WhereNotNull(object value, Expression<Func<T1, T2, T3, T4, T5, T6, bool>> expression) => WhereIf(QueryBody.HasValue(value), expression);
        INetSqlQueryable<T1, T2, T3, T4, T5, T6> OrderBy<TKey>(Expression<Func<T1, T2, T3, T4, T5, T6, TKey>> key) { Body.Order(key, false); return this; }
        INetSqlQueryable<T1, T2, T3, T4, T5, T6> OrderByDescending<TKey>(Expression<Func<T1, T2, T3, T4, T5, T6, TKey>> key) { Body.Order(key, true); return this; }
        INetSqlQueryable<T1, T2, T3, T4, T5, T6> Select<TResult>(Expression<Func<T1, T2, T3, T4, T5, T6, TResult>> selector) { Body.Select(selector); return this; }
    }

    internal class NetSqlQueryable<T1, T2, T3, T4, T5, T6>(QueryBody body) : INetSqlQueryable<T1, T2, T3, T4, T5, T6>
    {
        public QueryBody Body => body;
    }
    public class QueryBody
    {
        private readonly DbContext _context;
        private readonly List<Type> _tables = new List<Type>();
        private readonly List<(LambdaExpression On, bool Inner)> _joins = new List<(LambdaExpression, bool)>();
        private readonly List<LambdaExpression> _wheres = new List<LambdaExpression>();
        private readonly List<(LambdaExpression Key, bool Descending)> _orders = new List<(LambdaExpression, bool)>();
        private LambdaExpression _select;

        internal QueryBody(DbContext context, Type root)
        {
            _context = context;
            _tables.Add(root);
        }

        /// <summary>WhereNotNull skips a null value and an empty string.</summary>
        public static bool HasValue(object value) => value != null && !(value is string text && text.Length == 0);

        internal void Where(LambdaExpression expression) => _wheres.Add(expression);

        internal QueryBody Join(Type table, LambdaExpression on, bool inner)
        {
            _tables.Add(table);
            _joins.Add((on, inner));
            return this;
        }

        /// <summary>Keys sort in the order added; an anonymous-object key sorts by its members.</summary>
        internal void Order(LambdaExpression key, bool descending)
        {
            var parts = key.Body is NewExpression anonymous ? anonymous.Arguments : new[] { key.Body }.ToList().AsReadOnly();
            foreach (var part in parts)
                _orders.Add((Expression.Lambda(part, key.Parameters), descending));
        }

        internal void Select(LambdaExpression selector) => _select = selector;

        /// <summary>The joined and filtered rows: one entity per table, null where a left join found no match.</summary>
        internal List<object[]> Rows()
        {
            var rows = _context.Rows(_tables[0]).Select(entity => new[] { entity }).ToList();
            for (var i = 0; i < _joins.Count; i++)
            {
                var right = _context.Rows(_tables[i + 1]);
                var on = Compile(_joins[i].On);
                var inner = _joins[i].Inner;
                rows = rows.SelectMany(row =>
                {
                    var matches = right.Select(entity => row.Append(entity).ToArray()).Where(joined => (bool)on(joined)).ToList();
                    return matches.Count > 0 || inner ? matches : new List<object[]> { row.Append(null).ToArray() };
                }).ToList();
            }
            var wheres = _wheres.Select(Compile).ToList();
            return rows.Where(row => wheres.All(where => (bool)where(row))).ToList();
        }

        /// <summary>
        /// Ordered and shaped rows. With a paging: TotalCount is the count before paging, a non-empty
        /// paging.OrderBy replaces the query's order, and only the page is returned.
        /// </summary>
        internal IList<T> ToList<T>(Paging paging)
        {
            var rows = Rows();
            var keys = _orders.Select(order => (Key: Compile(order.Key), order.Descending)).ToList();
            if (paging != null && paging.OrderBy.Any())
            {
                keys = paging.OrderBy
                    .Select(sort => (Property: _tables[0].GetProperty(sort.OrderBy), sort.Type))
                    .Where(sort => sort.Property != null)
                    .Select(sort => (Key: (Func<object[], object>)(row => sort.Property.GetValue(row[0])), sort.Type == SortType.Desc))
                    .ToList();
            }
            IOrderedEnumerable<object[]> ordered = null;
            foreach (var (key, descending) in keys)
            {
                ordered = ordered == null
                    ? (descending ? rows.OrderByDescending(key, Comparer<object>.Default) : rows.OrderBy(key, Comparer<object>.Default))
                    : (descending ? ordered.ThenByDescending(key, Comparer<object>.Default) : ordered.ThenBy(key, Comparer<object>.Default));
            }
            IEnumerable<object[]> result = ordered ?? (IEnumerable<object[]>)rows;
            if (paging != null)
            {
                paging.TotalCount = rows.Count;
                result = result.Skip((paging.Index - 1) * paging.Size).Take(paging.Size);
            }
            return result.Select(Shaper<T>()).ToList();
        }

        /// <summary>
        /// The Select shapes the root entity: a member holding an entity copies its properties, later
        /// non-null values over earlier ones; any other member sets the property of the same name.
        /// </summary>
        private Func<object[], T> Shaper<T>()
        {
            if (!(_select?.Body is NewExpression select))
                return row => (T)row[0];
            var selector = Bind(_select, Expression.NewArrayInit(typeof(object), select.Arguments.Select(new NullSafe().Value)));
            return row => Shape<T>(select, (object[])selector(row));
        }

        private static T Shape<T>(NewExpression select, object[] values)
        {
            var result = Activator.CreateInstance<T>();
            for (var i = 0; i < values.Length; i++)
            {
                if (values[i] == null)
                    continue;
                if (!(select.Arguments[i] is ParameterExpression))
                    Assign(result, select.Members[i].Name, values[i]);
                else
                    foreach (var property in values[i].GetType().GetProperties().Where(p => p.CanRead))
                        if (property.GetValue(values[i]) is { } value)
                            Assign(result, property.Name, value);
            }
            return result;
        }

        /// <summary>Sets a property by name, converting the value; a name the target lacks is dropped.</summary>
        internal static void Assign(object target, string name, object value)
        {
            var property = target.GetType().GetProperty(name);
            if (property == null || !property.CanWrite)
                return;
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (value == null || value is DBNull)
            {
                if (!property.PropertyType.IsValueType || type != property.PropertyType)
                    property.SetValue(target, null);
                return;
            }
            try
            {
                if (!type.IsInstanceOfType(value))
                    value = type.IsEnum ? Enum.ToObject(type, Convert.ToInt64(value)) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                property.SetValue(target, value);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
            }
        }

        /// <summary>
        /// Compiles a lambda over the row's entities; reading a member of a missing (null) entity gives
        /// the member's default instead of throwing.
        /// </summary>
        private static Func<object[], object> Compile(LambdaExpression lambda) => Bind(lambda, new NullSafe().Visit(lambda.Body));

        private static Func<object[], object> Bind(LambdaExpression lambda, Expression body)
        {
            var row = Expression.Parameter(typeof(object[]), "row");
            for (var i = 0; i < lambda.Parameters.Count; i++)
                body = new Replace(lambda.Parameters[i], Expression.Convert(Expression.ArrayIndex(row, Expression.Constant(i)), lambda.Parameters[i].Type)).Visit(body);
            return Expression.Lambda<Func<object[], object>>(Expression.Convert(body, typeof(object)), row).Compile();
        }

        private class NullSafe : ExpressionVisitor
        {
            private static readonly ExpressionType[] Comparisons = { ExpressionType.Equal, ExpressionType.NotEqual, ExpressionType.LessThan, ExpressionType.LessThanOrEqual, ExpressionType.GreaterThan, ExpressionType.GreaterThanOrEqual };

            protected override Expression VisitMember(MemberExpression node) =>
                node.Expression is ParameterExpression entity ? Guard(entity, node) : base.VisitMember(node);

            /// <summary>A comparison that reads a NULL is not true, one with the literal null is IS (NOT) NULL; text ignores case.</summary>
            protected override Expression VisitBinary(BinaryExpression node)
            {
                if (!Comparisons.Contains(node.NodeType))
                    return base.VisitBinary(node);
                if (IsNullLiteral(node.Left) || IsNullLiteral(node.Right))
                {
                    var operand = IsNullLiteral(node.Left) ? node.Right : node.Left;
                    var isNull = IsNull(operand, Visit(operand));
                    return node.NodeType == ExpressionType.Equal ? isNull : Expression.Not(isNull);
                }
                var (left, right) = (Visit(node.Left), Visit(node.Right));
                Expression compare = node.Update(left, node.Conversion, right);
                // Equality here compares text exactly apart from case, so "WH01 " and "wh01"
                // differ, whereas SQL Server's = pads trailing spaces and finds them equal.
                if (left.Type == typeof(string) && right.Type == typeof(string) && node.NodeType is ExpressionType.Equal or ExpressionType.NotEqual)
                {
                    compare = Expression.Call(typeof(string).GetMethod(nameof(string.Equals), new[] { typeof(string), typeof(string), typeof(StringComparison) }), left, right, Expression.Constant(StringComparison.OrdinalIgnoreCase));
                    compare = node.NodeType == ExpressionType.Equal ? compare : Expression.Not(compare);
                }
                return Expression.AndAlso(Expression.Not(Expression.OrElse(IsNull(node.Left, left), IsNull(node.Right, right))), compare);
            }

            protected override Expression VisitMethodCall(MethodCallExpression node)
            {
                var call = (MethodCallExpression)base.VisitMethodCall(node);
                if (call.Method.DeclaringType == typeof(string) && call.Arguments.Count == 1 && call.Arguments[0].Type == typeof(string)
                    && call.Method.Name is nameof(string.Contains) or nameof(string.StartsWith) or nameof(string.EndsWith))
                    call = Expression.Call(call.Object, typeof(string).GetMethod(call.Method.Name, new[] { typeof(string), typeof(StringComparison) }), call.Arguments[0], Expression.Constant(StringComparison.OrdinalIgnoreCase));
                return call.Object != null && !call.Object.Type.IsValueType && !(call.Object is ConstantExpression) ? Guard(call.Object, call) : call;
            }

            /// <summary>The operand's value, null where it reads a NULL (a null value, or a member of a missing entity).</summary>
            internal Expression Value(Expression operand)
            {
                var visited = Visit(operand);
                return Expression.Condition(IsNull(operand, visited), Expression.Constant(null), Expression.Convert(visited, typeof(object)));
            }

            /// <summary>Whether the operand reads a NULL: an entity it reads is missing, or its null-safe (visited) value is null.</summary>
            private static Expression IsNull(Expression operand, Expression visited)
            {
                Expression isNull = operand.Type.IsValueType && Nullable.GetUnderlyingType(operand.Type) == null
                    ? Expression.Constant(false)
                    : Expression.ReferenceEqual(Expression.Convert(visited, typeof(object)), Expression.Constant(null));
                return new Entities().Read(operand).Aggregate(isNull, (test, entity) => Expression.OrElse(Expression.ReferenceEqual(entity, Expression.Constant(null)), test));
            }

            private static bool IsNullLiteral(Expression operand) =>
                (operand is UnaryExpression { NodeType: ExpressionType.Convert } convert ? convert.Operand : operand) is ConstantExpression { Value: null };

            private static Expression Guard(Expression instance, Expression access) =>
                Expression.Condition(Expression.ReferenceEqual(instance, Expression.Constant(null)), Expression.Default(access.Type), access);
        }

        /// <summary>The entities an expression reads.</summary>
        private class Entities : ExpressionVisitor
        {
            private readonly HashSet<ParameterExpression> _read = new HashSet<ParameterExpression>();

            internal IEnumerable<ParameterExpression> Read(Expression expression)
            {
                Visit(expression);
                return _read;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                _read.Add(node);
                return node;
            }
        }

        private class Replace(ParameterExpression parameter, Expression with) : ExpressionVisitor
        {
            protected override Expression VisitParameter(ParameterExpression node) => node == parameter ? with : node;
        }
    }
}
