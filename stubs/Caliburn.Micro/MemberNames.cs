// Stand-in for Caliburn.Micro 1.x: reads the member named by an expression such as () => Title or x => x.Title.
using System.Linq.Expressions;
using System.Reflection;

namespace Caliburn.Micro
{
    internal static class MemberNames
    {
        public static MemberInfo MemberOf(LambdaExpression expression)
        {
            var body = expression.Body;
            var unary = body as UnaryExpression;
            if (unary != null && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
                body = unary.Operand;
            return ((MemberExpression) body).Member;
        }

        public static string Of(LambdaExpression expression)
        {
            return MemberOf(expression).Name;
        }

        public static PropertyInfo PropertyOf(LambdaExpression expression)
        {
            return (PropertyInfo) MemberOf(expression);
        }
    }
}
