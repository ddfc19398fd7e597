using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// The designer tree nodes of the configuration and sound dialogs (their .resx), which the
	/// dialogs look up by name. Mono's TreeNode reads no Name from serialized resources: this
	/// reads it.
	/// </summary>
	[Serializable]
	internal class NamedTreeNode : TreeNode
	{
		protected NamedTreeNode(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			Name = info.GetString("Name");
		}
	}
}
