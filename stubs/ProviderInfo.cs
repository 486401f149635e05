// STAND-IN for the maker's licensing code (C1.Util.Licensing), which is not to be had here.
// It never finds a licence: there is no key, and no setting, file, environment variable or date
// makes one. Every control runs as an evaluation copy and says so once per type on standard error.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Util.Licensing
{
	/// <summary>
	/// Stand-in licence check: always an evaluation copy.
	/// </summary>
	public static class ProviderInfo
	{
		private const string ProductName = "ZalvoZa";
		private const string Evaluation = "evaluation version (no licence)";
		private static readonly HashSet<Type> _noticed = new HashSet<Type>();

		/// <summary>
		/// Finds no licence for the type; writes a one-line evaluation notice to standard error, once per type per process.
		/// </summary>
		public static void Validate(Type type, object instance)
		{
			if (type == null)
			{
				return;
			}
			lock (_noticed)
			{
				if (!_noticed.Add(type))
				{
					return;
				}
			}
			Console.Error.WriteLine("{0}: {1}", type.Name, Evaluation);
		}

		/// <summary>
		/// Shows a message box with the product name and its evaluation status.
		/// </summary>
		public static void ShowAboutBox(object instance)
		{
			MessageBox.Show(ProductName + "\r\n" + Evaluation, "About " + ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}

	/// <summary>
	/// Names of the product's assemblies.
	/// </summary>
	public static class VersionInfo
	{
		/// <summary>
		/// The design-time assembly.
		/// </summary>
		public const string DesignAssembly = "C1.Win.ZalvoZa.4.Design";
	}
}
