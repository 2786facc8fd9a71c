using System;
using UnityEngine;

namespace CyveVik.App.Screens.Common.Attributes
{
	/// <summary> Groups a serialized field under a named tab of the inspector; read by the editor only. </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class TabInspectorAttribute : PropertyAttribute
	{
		public TabInspectorAttribute(string tabName)
		{
			TabName = tabName;
		}

		public string TabName { get; }
	}
}
