/*
 * Lets a class be marked reusable or not, and reads that mark back by reflection.
 */
using System;
using System.Reflection;

namespace Vellalor.digiTICKET.Utilities.Attributes
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ReusableAttribute
		: Attribute
	{
		public bool IsReusable { get; private set; }

		/// <summary>
		/// With no argument, the class is marked reusable.
		/// </summary>
		public ReusableAttribute()
			: this(true)
		{ }

		public ReusableAttribute(bool isReusable)
		{
			this.IsReusable = isReusable;
		}

		public static bool GetIsReusable(Type type)
		{
			if(type == null)
			{
				throw new ArgumentNullException("type");
			}
			var attribute = type.GetCustomAttribute<ReusableAttribute>();
			// A type without the attribute counts as not reusable.
			return attribute != null && attribute.IsReusable;
		}
	}
}
