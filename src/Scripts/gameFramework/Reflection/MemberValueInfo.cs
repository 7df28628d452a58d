using System.Reflection;

namespace GameFramework.reflection
{
	// A field or a property whose value is read on any instance of its declaring type.
	public class MemberValueInfo
	{
		public MemberValueInfo(MemberInfo memberInfo)
		{
			_memberInfo = memberInfo;
		}

		public string Name
		{
			get { return _memberInfo.Name; }
		}

		public object GetValue(object instance)
		{
			FieldInfo field = _memberInfo as FieldInfo;
			if (field != null) {
				return field.GetValue(instance);
			}
			return ((PropertyInfo)_memberInfo).GetValue(instance, null);
		}

		private MemberInfo _memberInfo;
	}
}
