/*
 * A queue whose enqueued INPUT type may differ from the OUTPUT type it dequeues.
 */
namespace LorraLin.Common.Containers
{
	public interface IQueue<INPUT, OUTPUT>
	{
		void Enqueue(INPUT inputItem);
		OUTPUT Dequeue();
	}
}
