/*
 * Tracks time elapsed against a length and turns it into a Progress from 0 to 1 and an eased
 * Modifier. Each setter marks the cached pair dirty and raises OnChange, then OnEnd if elapsed has
 * reached the length, so OnEnd is raised on every such call after the end, not once. Progress and
 * Modifier are recomputed lazily on the next read.
 */
using System;
using Galsavel.Framework.Easing;

namespace Galsavel.Framework.Time
{
	public class Duration
	{
		private TimeSpan len;
		private TimeSpan elapsed;
		private IEasing ease;

		/// <summary>
		/// Results of RefreshValues, valid only while isDirty is false.
		/// </summary>
		private float cachedProgress;
		private float cachedModifier;
		private bool isDirty;

		public event EaseValueDelegate OnChange;
		public event DurationEndHandler OnEnd;

		public Duration(TimeSpan length, IEasing ease=null,
			TimeSpan? elapsed=null, EaseValueDelegate onChange=null,
			DurationEndHandler onEnd=null)
		{
			len=length;
			this.ease=ease;
			if (onChange!=null)
				this.OnChange+=onChange;
			if (onEnd!=null)
				this.OnEnd+=onEnd;

			// Without a value elapsed stays zero, the TimeSpan default.
			if (elapsed.HasValue)
				this.elapsed=elapsed.Value;

			cachedProgress=0f;
			cachedModifier=0f;

			isDirty=true;
		}

		[Obsolete("Use Duration(TimeSpan, IEasing, TimeSpan, EaseValueDelegate, DurationEndHandler) instead.")]
		public Duration(TimeSpan from, TimeSpan length,
			IEasing ease=null, EaseValueDelegate callback=null)
		{
			len=length;
			this.ease=ease;
			if (callback!=null)
				this.OnChange+=callback;

			this.elapsed=TimeSpan.Zero;

			cachedProgress=0f;
			cachedModifier=0f;

			isDirty=true;
		}

		/// <summary>
		/// The argument is ignored; only the dirty flag and the events change.
		/// </summary>
		[Obsolete("This function does nothing.")]
		public void SetTime(TimeSpan time)
		{
			isDirty=true;
			if (OnChange!=null)
				OnChange(this);
			if (Ended && OnEnd!=null)
				OnEnd(this);
		}

		public void SetElapsed(TimeSpan elapsed)
		{
			this.elapsed=elapsed;
			isDirty=true;
			if (OnChange!=null)
				OnChange(this);
			if (Ended && OnEnd!=null)
				OnEnd(this);
		}

		/// <summary>
		/// Adds to elapsed; e.g. with a 2 s length, two calls of 0.5 s give Progress 0.5, and two
		/// more reach 1 and raise OnEnd.
		/// </summary>
		public void AddTime(TimeSpan elapsed)
		{
			this.elapsed+=elapsed;
			isDirty=true;
			if (OnChange!=null)
				OnChange(this);
			if (Ended && OnEnd!=null)
				OnEnd(this);
		}

		[Obsolete("This function does nothing.")]
		public void SetFrom(TimeSpan from)
		{
			isDirty=true;
			if (OnChange!=null)
				OnChange(this);
			if (Ended && OnEnd!=null)
				OnEnd(this);
		}

		public void SetLength(TimeSpan length)
		{
			this.len=length;
			isDirty=true;
			if (OnChange!=null)
				OnChange(this);
			if (Ended && OnEnd!=null)
				OnEnd(this);
		}

		private void RefreshValues()
		{
			// Progress is clamped to 0..1; e.g. 3 s of 2 s gives 1. A zero length with nothing
			// elapsed has ended, so it gives 1 rather than zero divided by zero.
			cachedProgress=len.Ticks==0 && elapsed.Ticks==0 ? 1f : Calc.Clamp((float)
				elapsed.Ticks/(float)len.Ticks, 0f, 1f);

			if (ease!=null)
			{
				cachedModifier=ease.EaseF(cachedProgress);
			}
			else
			{
				cachedModifier=cachedProgress;
			}

			isDirty=false;
		}

		public TimeSpan Elapsed
		{
			get
			{
				return elapsed;
			}
		}

		[Obsolete]
		public TimeSpan From
		{
			get
			{
				return TimeSpan.Zero;
			}
		}

		public TimeSpan Length
		{
			get
			{
				return len;
			}
		}

		public IEasing EasingFormula
		{
			get
			{
				return ease;
			}
			// Changing the formula marks the cache dirty but raises no events.
			set
			{
				ease=value;
				isDirty=true;
			}
		}

		/// <summary>
		/// Compares raw elapsed, so it stays true past the length and is true at once for a zero
		/// length.
		/// </summary>
		public bool Ended
		{
			get
			{
				return elapsed>=len;
			}
		}

		public float Progress
		{
			get
			{
				if (isDirty)
					RefreshValues();

				return cachedProgress;
			}
		}

		public float Modifier
		{
			get
			{
				if (isDirty)
					RefreshValues();

				return cachedModifier;
			}
		}
	}
}
