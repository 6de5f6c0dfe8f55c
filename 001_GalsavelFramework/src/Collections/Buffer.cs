/*
 * Keeps the most recent items up to a fixed capacity and overwrites the oldest once full. Add
 * moves offset one slot back before storing, so offset always marks the newest item. Enumeration
 * and the indexer both read forward from offset, so items come out newest first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Galsavel.Framework.Collections
{
	public class Buffer<T> : ICollection, IEnumerable<T>
	{
		public Buffer(int capacity)
		{
			buffer = new T[capacity];

			offset = 0;
			count = 0;
		}

		public void Add(T item)
		{
			// Example with capacity 3: adding a, b and c sets offset to 2, 1 and 0, giving slots
			// [c, b, a]. Adding d wraps offset to 2 and overwrites a, so reading from 2 gives d,
			// c, b.
			offset--;

			if (offset == -1)
				offset = this.Capacity - 1;

			buffer[offset] = item;

			// count stops at Capacity, since an overwritten slot adds no item.
			if (count < this.Capacity)
				count++;
		}

		public void CopyTo(Array array, int index)
		{
			var target = array as T[];

			if (target == null)
				throw new ArgumentException(string.Format("Array not of type {0}.", typeof(T).ToString()));

			foreach (T item in this)
			{
				target[index] = item;
				index++;
			}
		}

		public int Count
		{
			get { return this.count; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		private object syncRoot = new object();

		public object SyncRoot
		{
			get { return this.syncRoot; }
		}

		public IEnumerator<T> GetEnumerator()
		{
			return ((IEnumerable<T>)this).GetEnumerator();
		}

		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			var index = this.offset;
			var count = Math.Min(this.Capacity, this.count);

			for (var n = 0; n < count; n++, index++)
			{
				if (index == this.Capacity)
					index = 0;

				yield return this.buffer[index];
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable<T>)this).GetEnumerator();
		}

		public int Capacity
		{
			get { return this.buffer.Length; }
		}

		public T this[int index]
		{
			get
			{
				if (index >= this.count)
					throw new ArgumentOutOfRangeException("Index out of range.", "index");

				// Logical index 0 is the newest item; adding offset turns it into the array slot.
				return this.buffer[Calc.Wrap(index + this.offset, Capacity)];
			}
			set
			{
				this.buffer[Calc.Wrap(index + this.offset, Capacity)] = value;
			}
		}

		private T[] buffer;
		private int offset;
		private int count;
	}
}
