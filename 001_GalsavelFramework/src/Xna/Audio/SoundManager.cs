using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace Galsavel.Framework.Xna.Audio {
	/// <summary>
	/// Handles all audio for a game
	/// </summary>
	public class SoundManager {

		/// <summary>
		/// Initializes a SoundManager and registers it to the SoundScheduler
		/// </summary>
        public SoundManager()
        {
            instances = new List<SFXInstance>();
            SoundScheduler.RegisterScheduler(this);
        }

		List<SFXInstance> instances;
		#region Volume

		float volume = 1.0f;
		static float masterVolume = 1.0f;

		/// <summary>
		/// Play an SFXInstance
		/// </summary>
		/// <param name="instance">The SFXInstance</param>
		public void PlayInstance(SFXInstance instance)
		{
			// Effective volume is the product of three factors, each nominally 0..1; this path
			// does not clamp.
			instance.Instance.Volume = instance.BaseVolume * volume * masterVolume;
			// IndexOf uses SFXInstance equality, so two wrappers of the same audio instance are
			// stored once: the newer one (whose volume and fade its player now sets) replaces it.
			int index = instances.IndexOf(instance);
			if (index < 0)
			{
				instances.Add(instance);
			}
			else
			{
				instances[index] = instance;
			}
			if (instance.Instance.State == SoundState.Stopped)
			{
				instance.Instance.Play();
			}
			else
			{
				instance.Instance.Resume();
			}
		}

		/// <summary>
		/// The SoundManager's volume
		/// </summary>
		public float Volume
		{
			get
			{
				return volume;
			}
			set
			{
				volume = Calc.Clamp(value, 0, 1);
				foreach (SFXInstance i in instances)
				{
					i.Instance.Volume = Calc.Clamp(i.BaseVolume * volume * masterVolume, 0, 1);
				}
			}
		}

        #endregion

        #region Master Volume

        /// <summary>
        /// The static volume
        /// </summary>
        public static float MasterVolume
        {
            get
            {
                return masterVolume;
            }
            // Changing this does not touch playing sounds; the next Update of each manager applies
            // it.
            set
            {
                if (masterVolume != value)
                {
                    masterVolume = value;
                }
            }
        }

        #endregion

        #region Update

        /// <summary>
        /// Updates all SFXInstance volumes with easing and removes stopped instances
        /// </summary>
        /// <param name="totalGameTime">The total game time</param>
        public void Update(TimeSpan totalGameTime)
        {
            // Iterates backwards so RemoveAt does not skip the next element.
            for (int i = instances.Count - 1; i >= 0; i--)
            {
                SFXInstance instance = instances[i];
                instance.Update(totalGameTime);
                // Reapplies the volume when a fade, Volume or MasterVolume changed.
                if (instance.BaseVolume * volume * MasterVolume != instance.Instance.Volume)
                {
                    instance.Instance.Volume = instance.BaseVolume * volume * masterVolume;
                }
                if (instance.Instance.State == SoundState.Stopped) instances.RemoveAt(i);
            }
        }

        #endregion
    }
}
