// Stand-in for FullInspector: its inspector attributes (which only steer an editor, so they carry
// no behaviour) and its base classes. An asset of a BaseScriptableObject is filled by the engine
// stand-in's Resources from JSON, through Newtonsoft.Json.
using System;
using UnityEngine;

namespace FullInspector
{
	public enum CommentType { None, Warning = 2 }

	public abstract class BaseSerializer { }
	/// <summary>
	/// This class is empty, so it serializes nothing, unlike the serializer in FullInspector, which
	/// turns objects to and from data through FullSerializer; here it only serves as the type
	/// argument that the base classes require.
	/// </summary>
	public sealed class FullSerializerSerializer : BaseSerializer { }

	public abstract class BaseScriptableObject<TSerializer> : ScriptableObject where TSerializer : BaseSerializer { }
	public abstract class BaseBehavior<TSerializer> : MonoBehaviour where TSerializer : BaseSerializer
	{
		/// <summary>Restores the serialized state; the engine stand-in has set the fields already.</summary>
		protected virtual void Awake() { }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class ShowInInspectorAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class NotSerializedAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class InspectorHidePrimaryAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class InspectorDividerAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class InspectorCollapsedFoldoutAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class InspectorDisabledAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class InspectorIndentAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
	public sealed class InspectorOrderAttribute : Attribute { public readonly double Order; public InspectorOrderAttribute(double order) { Order = order; } }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
	public sealed class InspectorCategoryAttribute : Attribute { public readonly string Category; public InspectorCategoryAttribute(string category) { Category = category; } }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class InspectorHeaderAttribute : Attribute { public readonly string Header; public InspectorHeaderAttribute(string header) { Header = header; } }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class InspectorTooltipAttribute : Attribute { public readonly string Tooltip; public InspectorTooltipAttribute(string tooltip) { Tooltip = tooltip; } }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class InspectorNameAttribute : Attribute { public readonly string DisplayName; public InspectorNameAttribute(string displayName) { DisplayName = displayName; } }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class InspectorMarginAttribute : Attribute { public readonly int Margin; public InspectorMarginAttribute(int margin) { Margin = margin; } }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class InspectorShowIfAttribute : Attribute { public readonly string ConditionalMemberName; public InspectorShowIfAttribute(string member) { ConditionalMemberName = member; } }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class InspectorHideIfAttribute : Attribute { public readonly string ConditionalMemberName; public InspectorHideIfAttribute(string member) { ConditionalMemberName = member; } }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class InspectorRangeAttribute : Attribute { public readonly float Min, Max; public InspectorRangeAttribute(float min, float max) { Min = min; Max = max; } }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class)]
	public sealed class InspectorCommentAttribute : Attribute
	{
		public readonly CommentType Type;
		public readonly string Comment;
		public InspectorCommentAttribute(CommentType type, string comment) { Type = type; Comment = comment; }
	}
}
