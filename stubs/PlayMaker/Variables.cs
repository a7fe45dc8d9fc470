// Stand-in for PlayMaker's variables (HutongGames.PlayMaker): typed named values with implicit
// conversions, an FSM's variables and the global ones, and the attributes actions carry.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	[Serializable]
	public abstract class NamedVariable
	{
		public string Name = "";
		public bool UseVariable;
		public abstract object RawValue { get; set; }
		public override string ToString() { return RawValue == null ? "None" : RawValue.ToString(); }
	}

	[Serializable]
	public abstract class FsmVar<T> : NamedVariable
	{
		[SerializeField] protected T value;
		public virtual T Value { get { return value; } set { this.value = value; } }
		public override object RawValue { get { return value; } set { this.value = (T)value; } }
	}

	[Serializable] public class FsmFloat : FsmVar<float>
	{
		public FsmFloat() { }
		public static implicit operator FsmFloat(float v) { return new FsmFloat { value = v }; }
	}
	[Serializable] public class FsmInt : FsmVar<int>
	{
		public FsmInt() { }
		public static implicit operator FsmInt(int v) { return new FsmInt { value = v }; }
	}
	[Serializable] public class FsmBool : FsmVar<bool>
	{
		public FsmBool() { }
		public static implicit operator FsmBool(bool v) { return new FsmBool { value = v }; }
	}
	[Serializable] public class FsmString : FsmVar<string>
	{
		public FsmString() { value = ""; }
		public static implicit operator FsmString(string v) { return new FsmString { value = v }; }
	}
	[Serializable] public class FsmVector3 : FsmVar<Vector3>
	{
		public FsmVector3() { }
		public static implicit operator FsmVector3(Vector3 v) { return new FsmVector3 { value = v }; }
	}
	[Serializable] public class FsmColor : FsmVar<Color>
	{
		public static implicit operator FsmColor(Color v) { return new FsmColor { value = v }; }
	}
	[Serializable] public class FsmGameObject : FsmVar<UnityEngine.GameObject>
	{
		public FsmGameObject() { }
		public static implicit operator FsmGameObject(UnityEngine.GameObject v) { return new FsmGameObject { value = v }; }
	}
	[Serializable] public class FsmObject : FsmVar<UnityEngine.Object>
	{
	}

	/// <summary>An FSM's variables by name; GlobalVariables are shared by every FSM.</summary>
	[Serializable]
	public class FsmVariables
	{
		public static readonly FsmVariables GlobalVariables = new FsmVariables();
		public List<NamedVariable> variables = new List<NamedVariable>();

		public NamedVariable Find(string name) { return variables.FirstOrDefault(v => v.Name == name); }
		T Get<T>(string name) where T : NamedVariable, new()
		{
			T v = Find(name) as T;
			if (v == null) { v = new T { Name = name, UseVariable = true }; variables.Add(v); }
			return v;
		}
		public FsmFloat GetFsmFloat(string name) { return Get<FsmFloat>(name); }
		public FsmInt GetFsmInt(string name) { return Get<FsmInt>(name); }
		public FsmString GetFsmString(string name) { return Get<FsmString>(name); }
		public FsmGameObject GetFsmGameObject(string name) { return Get<FsmGameObject>(name); }
		public FsmObject GetFsmObject(string name) { return Get<FsmObject>(name); }
		public FsmGameObject FindFsmGameObject(string name) { return Find(name) as FsmGameObject; }
	}

	/// <summary>
	/// Only Device is listed here, while PlayMaker's ActionCategory names many more categories.
	/// </summary>
	public enum ActionCategory { Device }

	public enum UIHint { Animation, FsmFloat, FsmBool, Variable }

	/// <summary>
	/// Only Left is defined here, while PlayMaker's MouseButton also has Right, Middle and None.
	/// </summary>
	public enum MouseButton { Left = 0 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : Attribute
	{
		public readonly string Category;
		public ActionCategoryAttribute(string category) { Category = category; }
		public ActionCategoryAttribute(ActionCategory category) { Category = category.ToString(); }
	}
	[AttributeUsage(AttributeTargets.All)]
	public sealed class TooltipAttribute : Attribute { public readonly string Text; public TooltipAttribute(string text) { Text = text; } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class UIHintAttribute : Attribute { public readonly UIHint Hint; public UIHintAttribute(UIHint hint) { Hint = hint; } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RequiredFieldAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class ObjectTypeAttribute : Attribute { public readonly Type ObjectType; public ObjectTypeAttribute(Type type) { ObjectType = type; } }
}
