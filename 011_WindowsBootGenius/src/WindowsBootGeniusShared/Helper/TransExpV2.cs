using System;
using System.Linq;
using System.Linq.Expressions;

namespace WindowsBootGeniusShared.Helper
{
    /// <summary>
    /// Copies an object into a new TOut: every public property that TIn can read and TOut can write under the
    /// same name and type. The copy function is built once per type pair.
    /// </summary>
    public static class TransExpV2<TIn, TOut> where TOut : new()
    {
        private static readonly Func<TIn, TOut> _copy = Build();

        public static TOut Trans(TIn source)
        {
            return _copy(source);
        }

        private static Func<TIn, TOut> Build()
        {
            ParameterExpression source = Expression.Parameter(typeof(TIn), "p");
            var bindings = typeof(TOut).GetProperties()
                .Where(o => o.CanWrite && o.GetSetMethod() != null && o.GetIndexParameters().Length == 0)
                .Select(o => new { Target = o, Source = typeof(TIn).GetProperty(o.Name) })
                .Where(o => o.Source != null && o.Source.CanRead && o.Source.GetGetMethod() != null && o.Source.PropertyType == o.Target.PropertyType)
                .Select(o => (MemberBinding)Expression.Bind(o.Target, Expression.Property(source, o.Source)));
            return Expression.Lambda<Func<TIn, TOut>>(Expression.MemberInit(Expression.New(typeof(TOut)), bindings), source).Compile();
        }
    }
}
