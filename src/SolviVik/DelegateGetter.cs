/*
 * Extension methods that bind a named instance method of an object to a typed delegate through
 * Delegate.CreateDelegate; the property variants prepend "set_" or "get_" to reach the property's
 * accessor methods. A name that is not found or a signature that does not fit the delegate type
 * makes CreateDelegate throw ArgumentException rather than return null.
 */
namespace SolviVik
{
	public static class DelegateGetter
	{
		public static System.Action<TValue> CreatePropertySetDelegate<TValue>(this object _obj, string _propertyName)
		{
			 return System.Delegate.CreateDelegate(
				 typeof( System.Action<TValue> ), _obj, "set_" + _propertyName ) as System.Action<TValue>;
		}
		/// <summary>
		/// Example: CreatePropertyGetDelegate&lt;int&gt;(obj, "Count") binds obj.get_Count as a
		/// Func&lt;int&gt;.
		/// </summary>
		public static System.Func<TValue> CreatePropertyGetDelegate<TValue>(this object _obj, string _propertyName)
		{
			 return System.Delegate.CreateDelegate(
				 typeof( System.Func<TValue> ), _obj, "get_" + _propertyName ) as System.Func<TValue>;
		}

		public static System.Func<TValue> CreateFuncDelegate<TValue>(this object _obj, string _methodName)
		{
			 return System.Delegate.CreateDelegate(
				 typeof( System.Func<TValue> ), _obj, _methodName ) as System.Func<TValue>;
		}

		public static System.Action<TValue> CreateActionDelegate<TValue>(this object _obj, string _methodName)
		{
			 return System.Delegate.CreateDelegate(
				 typeof( System.Action<TValue> ), _obj, _methodName ) as System.Action<TValue>;
		}
	}
}
