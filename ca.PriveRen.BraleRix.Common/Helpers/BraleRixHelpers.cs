using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Reflection;

namespace ca.PriveRen.BraleRix.Common.Helpers
{
    public static class BraleRixHelpers
    {
        // The [Display(Name)] of the last member in the expression (its name when it has none); model is never read.
        public static string GetDisplayName<TModel, TProperty>(this TModel model, Expression<Func<TModel, TProperty>> expression)
        {
            Expression body = expression.Body;
            while (body is UnaryExpression)
            {
                body = ((UnaryExpression)body).Operand;
            }
            MemberInfo member = ((MemberExpression)body).Member;
            DisplayAttribute display = member.GetCustomAttribute<DisplayAttribute>();
            return display != null ? display.GetName() : member.Name;
        }

        // One CSV cell: quoted, with inner quotes doubled, when it holds a comma, quote or line break.
        public static string ToCSVString(string value)
        {
            if (value == null)
            {
                return "";
            }
            if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
            {
                return value;
            }
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
