using System;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// A property whose value comes from the nearest ancestor control that has a public property of that name.
	/// </summary>
	public class AmbientProperty<T>
	{
		private Control _owner;
		private string _name;
		private T _defaultValue;

		/// <summary>
		/// Initializes an ambient property of a control.
		/// </summary>
		public AmbientProperty(Control owner, string name, T defaultValue)
		{
			_owner = owner;
			_name = name;
			_defaultValue = defaultValue;
		}

		/// <summary>
		/// Gets the value of the nearest ancestor that has the property, else the default value.
		/// </summary>
		public T GetValue()
		{
			for (Control c = _owner.Parent; c != null; c = c.Parent)
			{
				PropertyInfo pi = c.GetType().GetProperty(_name, BindingFlags.Public | BindingFlags.Instance);
				if (pi != null && pi.PropertyType == typeof(T))
				{
					return (T)pi.GetValue(c, null);
				}
			}
			return _defaultValue;
		}

		/// <summary>
		/// Calls the non-public method "OnAmbientChanged" + name on every descendant that has it, parents first.
		/// </summary>
		public static void NotifyChildrenOfAmbientChange(Control control, string name)
		{
			foreach (Control child in control.Controls)
			{
				MethodInfo mi = child.GetType().GetMethod("OnAmbientChanged" + name,
					BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
				if (mi != null)
				{
					mi.Invoke(child, null);
				}
				NotifyChildrenOfAmbientChange(child, name);
			}
		}
	}
}
