/*
 * Carries two boolean options that are true by default and set together by the second constructor;
 * the shared Simplest instance has both false.
 */
namespace LorraLin.App
{
	public class NodeContext
	{
		public NodeContext()
		{
			NodeStatusOnName = true; NodeTypeOnName = true;
		}

		public NodeContext(bool nodeStatusOnName, bool nodeTypeOnName)
		{
			NodeStatusOnName = nodeStatusOnName; NodeTypeOnName = nodeTypeOnName;
		}

		public bool NodeStatusOnName = true;

		public bool NodeTypeOnName = true;


		public static NodeContext Simplest = new NodeContext(false, false);
	}
}
