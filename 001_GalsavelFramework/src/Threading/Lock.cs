/*
 * Wraps Monitor locking with a 10-second timeout that throws LockAcquisitionException instead of
 * waiting forever. Enter returns the lock, so using(lock.Enter()) releases it through Dispose, and
 * Locked runs a function under it; the static pair locks any object.
 */
using System;
using System.Threading;

namespace Galsavel.Framework.Threading
{
	public class LockAcquisitionException:CustomException
	{
		public LockAcquisitionException(string message)
			:base(message)
		{
		}
	}

	public class Lock:IDisposable
	{
		public Lock Enter()
		{
			bool lockTaken=false;
			Monitor.TryEnter(this, 10000, ref lockTaken);
			if (!lockTaken)
				throw new LockAcquisitionException(
					"Timout expired prior to acquisition");

			return this;
		}

		public static void Enter(object item)
		{
			bool lockTaken=false;
			Monitor.TryEnter(item, 10000, ref lockTaken);
			if (!lockTaken)
				throw new LockAcquisitionException(
					"Timout expired prior to acquisition");
		}

		/// <summary>
		/// Monitor requires this call on the thread that entered.
		/// </summary>
		public void Exit()
		{
			Monitor.Exit(this);
		}

		public static void Exit(object item)
		{
			Monitor.Exit(item);
		}

		public void Dispose()
		{
			Monitor.Exit(this);
		}

		public T Locked<T>(Func<T> locked)
		{
			using (Enter())
			{
				return locked();
			}
		}
	}
}
