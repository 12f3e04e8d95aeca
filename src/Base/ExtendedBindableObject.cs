/*
 * Lets bindable objects raise property-change notifications from a lambda such as () => Title
 * instead of a typed string, so the name comes from the expression tree. RaisePropertyChanged gets
 * the member through GetMemberInfo and passes its name to OnPropertyChanged.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using Xamarin.Forms;

namespace TelviRa.Base
{
    public abstract class ExtendedBindableObject : BindableObject
    {
        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var name = GetMemberInfo(property).Name;
            OnPropertyChanged(name);
        }

        // Convert expression (which is in parameter) into a readable string that can be used for naming
        private MemberInfo GetMemberInfo(Expression expression)
        {
            var lambda = (LambdaExpression)expression;
            MemberExpression memberExpression;
            // A conversion node wraps the member access when the lambda's result type differs from
            // the property's, so the member is then read from its Operand; any other body fails
            // the cast.
            if (lambda.Body is UnaryExpression)
            {
                var unaryExpression = (UnaryExpression)lambda.Body;
                memberExpression = (MemberExpression)unaryExpression.Operand;
            }
            else
            {
                memberExpression = (MemberExpression)lambda.Body;
            }
            return memberExpression.Member;
        }
    }
}
