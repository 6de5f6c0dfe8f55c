using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Galsavel.Framework.Collections
{
	/// <summary>
	/// Linked-list queue with a sentinel node: FHead always points at a node whose value is already
	/// consumed, so the queue is empty exactly when FHead.Next is null.
	/// </summary>
	public class LockFreeQueue<T> where T : class
	{
		private volatile Node FHead;
		private volatile Node FTail;

		private class Node
		{
			public T Value;
			public volatile Node Next;
		}

		/// <summary>
		/// Create a queue with start/end node.
		/// </summary>
		public LockFreeQueue()
		{
			// Head and tail start on the same sentinel; Dequeue never returns this node's value.
			FHead = FTail = new Node();
		}

		/// <summary>
		/// Get the tail. In the process, catch up tail, pass down the linked list.
		/// </summary>
		Node GetTailAndCatchUp()
		{
			//stable once false.
			while (true)
			{
				Node tail = FTail;
				Node next = tail.Next;

				if (next != null)
				{
					// Another producer linked a node but has not yet moved FTail; help it along so
					// the loop always makes progress. A failed exchange just means someone else
					// already advanced it.
					Interlocked.CompareExchange(ref FTail, next, tail);
				}
				else
				{
					//Tail has next == null
					return tail;
				}
			}
		}

		/// <summary>
		/// Add an item to the queue.
		/// </summary>
		/// <param name="item">Item to add.</param>
		public void Enqueue(T item)
		{
			//Prepare the node we want to add.
			Node node = new Node();
			node.Value = item;

			Node tail;

			//stable once return true.
			//tail becomes tail, (tail.next = null).
			//create a false tail, and modify tail.next = null -> tail.next = false_tail
			//once tail.next differs from old_tail.next, will return and exit. 
			do
			{
				//usually return node; and do nothing.
				//updated old node -> node -> former_node
				//when still at node, compare_change node
				//find new node newer than node, node updates to newer one.
				//once conpare_change passed, exit.
				tail = GetTailAndCatchUp();

				//we want to make the new node become tail.
				node.Next = tail.Next;  //null

			} while (Interlocked.CompareExchange(ref tail.Next, node, null) != null);

			//replace the tail w/ new tail.
			Interlocked.CompareExchange(ref FTail, node, tail);
		}

		/// <summary>
		/// Try to get the next element in the queue.
		/// </summary>
		/// <returns>Queue item.</returns>
		public T Dequeue()
		{
			Node head;
			Node next;

			//stable once return true.
			do
			{
				// Read head before next; the exchange only succeeds if no other consumer advanced
				// FHead in between.
				head = FHead;
				next = head.Next;

				if (next == null)
				{
					// An empty queue yields null rather than throwing, so a stored null item
					// cannot be told apart from empty.
					return default(T);
				}
			} while (Interlocked.CompareExchange(ref FHead, next, head) != head);

			// The dequeued node becomes the new sentinel; its value stays referenced until the
			// next dequeue.
			return next.Value;
		}

		/// <summary>
		/// Gets the item at the front of the queue.
		/// </summary>
		/// <returns>Front item.</returns>
		public T Peek()
		{
			// Reads without synchronisation; the result can be stale by the time the caller uses
			// it.
			Node n = this.FHead.Next;

			if (n == null)
			{
				return default(T);
			}

			return n.Value;
		}

		/// <summary>
		/// Used by consumer -- not concurrent safe.
		/// But you shouldn't pass consumer values to multiple threads anyway.
		/// </summary>
		public bool IsEmpty
		{
			get { return this.FHead.Next == null; }
		}
	}
}
