using System;
using System.Collections.Generic;
using Galsavel.Framework.Threading;

namespace Galsavel.Framework.Xna.Audio {
	/// <summary>
	/// Takes care of all sound instances and queues:
	/// Eventually releases unused (no longer referenced) sound instances.
	/// Plays sound instances at their scheduled time.
	/// Calculates volume and 3d spatial sound effects.
	/// </summary>
	public static class SoundScheduler {
		#region Fields

		private static Lock loadingLock = new Lock();
		/// <summary>
		/// Managers are held weakly, so registering does not keep them alive; dead entries are
		/// pruned during Update.
		/// </summary>
		private static List<WeakReference> managers = new List<WeakReference>();
		private static List<Music> loadingMusic = new List<Music>();
		private static SoundManager generalManager;

		#endregion

		static SoundScheduler() {
			generalManager = new SoundManager();
		}

		#region Methods

		public static void RegisterScheduler(SoundManager manager) {
			var reference = new WeakReference(manager);
			managers.Add(reference);
		}

		/// <summary>
		/// Releases unused sounds.
		/// Plays queued sounds.
		/// Calculates volume and 3d effect.
		/// </summary>
		public static void Update(TimeSpan totalGameTime) {
			// Update all managers (each applies the master volume itself):
			generalManager.Update(totalGameTime);
			// The loop walks backwards so RemoveAt does not shift entries that have not yet been
			// visited.
			for ( var i = managers.Count - 1; i >= 0; i-- ) {
				var reference = managers[i];
				var manager = reference.Target as SoundManager;

				if ( manager == null ) {
					// release this pointer, it has been de-allocated.
					managers.RemoveAt(i);
				} else {
					manager.Update(totalGameTime);
				}
			}

			Music.UpdatePlayingMusic();
		}

		internal static void AddLoadingMusic(Music music) {
			using ( loadingLock.Enter() ) {
				loadingMusic.Add(music);
			}
		}
		#endregion

		public static void PlayUnmanagedInstance(SFXInstance instance) {
			generalManager.PlayInstance(instance);
		}
	}
}
