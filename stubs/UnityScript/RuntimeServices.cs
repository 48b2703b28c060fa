// Working replacement for the Boo / UnityScript runtime (not their code): the dynamic member access,
// calls and operators that scripts converted from UnityScript make, done with reflection.
using System;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance
			| BindingFlags.Static | BindingFlags.DeclaredOnly;

		// A property or field of the target's type or its bases, instance or static (a static field
		// is reached through an instance, as UnityScript allows). A Type as target means its statics.
		static MemberInfo FindMember(object target, string name)
		{
			for (Type t = target as Type ?? target.GetType(); t != null; t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(name, Flags);
				if (p != null) return p;
				FieldInfo f = t.GetField(name, Flags);
				if (f != null) return f;
			}
			throw new MissingMemberException(target.GetType().FullName, name);
		}

		static object Instance(object target)
		{
			return target is Type ? null : target;
		}

		public static object GetProperty(object target, string name)
		{
			MemberInfo m = FindMember(target, name);
			PropertyInfo p = m as PropertyInfo;
			return p != null ? p.GetValue(Instance(target), null) : ((FieldInfo)m).GetValue(Instance(target));
		}

		public static object SetProperty(object target, string name, object value)
		{
			MemberInfo m = FindMember(target, name);
			PropertyInfo p = m as PropertyInfo;
			if (p != null)
				p.SetValue(Instance(target), Coerce(value, p.PropertyType), null);
			else
				((FieldInfo)m).SetValue(Instance(target), Coerce(value, ((FieldInfo)m).FieldType));
			return value;
		}

		// The member, then its element at the index.
		public static object GetSlice(object target, string name, object[] args)
		{
			object value = GetProperty(target, name);
			Array array = value as Array;
			if (array != null)
				return array.GetValue(NormalizeArrayIndex(array, Convert.ToInt32(args[0])));
			return Invoke(value, "get_Item", args);
		}

		// Calls the method (any visibility) whose parameters fit the arguments best; a Type as
		// target calls a static method.
		public static object Invoke(object target, string name, object[] args)
		{
			MethodInfo best = null;
			int bestCost = int.MaxValue;
			for (Type t = target as Type ?? target.GetType(); t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name) continue;
					int cost = Cost(m.GetParameters(), args);
					if (cost < bestCost) { best = m; bestCost = cost; }
				}
			}
			if (best == null)
				throw new MissingMethodException((target as Type ?? target.GetType()).FullName, name);
			ParameterInfo[] ps = best.GetParameters();
			object[] converted = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
				converted[i] = Coerce(args[i], ps[i].ParameterType);
			return best.Invoke(Instance(target), converted);
		}

		// 0 for an exact fit; more for each widening; int.MaxValue when the arguments do not fit.
		static int Cost(ParameterInfo[] ps, object[] args)
		{
			if (ps.Length != args.Length) return int.MaxValue;
			int cost = 0;
			for (int i = 0; i < args.Length; i++)
			{
				Type pt = ps[i].ParameterType;
				object a = args[i];
				if (a == null) { if (pt.IsValueType) return int.MaxValue; continue; }
				if (a.GetType() == pt) continue;
				if (pt.IsInstanceOfType(a)) { cost += 1; continue; }
				int from = NumericRank(a), to = NumericRank(pt);
				if (from == 0 || to < from) return int.MaxValue;
				cost += 1 + to - from;
			}
			return cost;
		}

		// Order of the implicit numeric conversions; 0 when not a number.
		static int NumericRank(object value)
		{
			return NumericRank(value == null ? null : value.GetType());
		}

		static int NumericRank(Type t)
		{
			switch (t == null ? TypeCode.Empty : Type.GetTypeCode(t))
			{
				case TypeCode.SByte: case TypeCode.Byte: return 1;
				case TypeCode.Int16: case TypeCode.UInt16: return 2;
				case TypeCode.Int32: case TypeCode.UInt32: return 3;
				case TypeCode.Int64: case TypeCode.UInt64: return 4;
				case TypeCode.Single: return 5;
				case TypeCode.Double: return 6;
				default: return 0;
			}
		}

		// The operators the scripts use (op_Equality for EqualityOperator). Numbers are promoted as in
		// C# (int with float gives float, anything with double gives double; int values are exact in
		// double); op_Addition with a string concatenates.
		public static object InvokeBinaryOperator(string op, object lhs, object rhs)
		{
			if (op == "op_Addition" && (lhs is string || rhs is string))
				return string.Concat(lhs, rhs);
			int rank = Math.Max(NumericRank(lhs), NumericRank(rhs));
			double a = Convert.ToDouble(lhs), b = Convert.ToDouble(rhs), r;
			switch (op)
			{
				case "op_GreaterThan": return a > b;
				case "op_Equality": return a == b;
				case "op_Addition": r = a + b; break;
				case "op_Subtraction": r = a - b; break;
				default: throw new NotSupportedException(op);
			}
			if (rank == 6) return r;
			if (rank == 5) return (float)r;
			return (int)r;
		}

		// Numbers compare by value (a boxed int equals an int, 1 equals 1.0f); others with Equals.
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (NumericRank(lhs) != 0 && NumericRank(rhs) != 0)
				return (bool)InvokeBinaryOperator("op_Equality", lhs, rhs);
			return object.Equals(lhs, rhs);
		}

		// null, false, zero and the empty string are false; any other value is true.
		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool) return (bool)value;
			if (value is string) return ((string)value).Length != 0;
			if (NumericRank(value) != 0) return Convert.ToDouble(value) != 0;
			return true;
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (toType == typeof(string)) return value.ToString();
			return Convert.ChangeType(value, toType);
		}

		// A negative index counts from the end.
		public static int NormalizeArrayIndex(Array array, int index)
		{
			return index < 0 ? index + array.Length : index;
		}

		public static string op_Addition(string lhs, string rhs)
		{
			return lhs + rhs;
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + rhs;
		}
	}
}
