/*
 * Throws ArgumentNullException for the first null among captured variables passed as lambdas; for
 * example, CheckArgument(() => name) throws when name is null.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    public static class MethodsHelper
    {
        #region Methods
        public static void CheckArgument(params Expression<Func<object>>[] argExpressions)
        {
            foreach (var expression in argExpressions)
            {
                // A captured local or parameter compiles to a field read on the closure object,
                // which appears here as a ConstantExpression; other shapes, such as properties or
                // method calls, are skipped without a check.
                MemberExpression body = expression.Body as MemberExpression;
                if (body != null)
                {
                    var target = body.Expression as ConstantExpression;
                    if (target != null)
                    {
                        var field = body.Member as FieldInfo;
                        if (field != null)
                        {
                            var fieldValue = field.GetValue(target.Value);
                            if (fieldValue == null)
                                throw new ArgumentNullException(string.Format("{0} cannot be null. The calling class is {1}", field.Name, target.Value));
                        }
                    }
                }
            }
        }
        #endregion
    }
}
