/*
 * Lazily creates one shared instance, which builds and keeps a single ClientRoot. The static
 * constructor creates the lock before either member can use it, and creating the instance and the
 * root both hold that same lock.
 */
using System.Runtime.CompilerServices;

namespace Privevex.Noah.ClientCore
{
	public class NoahClientSingleton
	{
		private static object locker;
		private ClientRoot m_Root;
		private static volatile NoahClientSingleton instance;

		[MethodImpl(MethodImplOptions.NoInlining)]
        private void InstallCloudShimDLLs(bool cloudShimDirExistsCouldNotBeDeleted)
        {
        }

		public static NoahClientSingleton Instance
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (instance == null)
				{
					lock (locker)
					{
						// Checked again under the lock so that two threads which both saw null
						// create only one instance.
						if (instance == null)
						{
							instance = new NoahClientSingleton();
						}
					}
				}

				return instance;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ClientRoot GetClientRoot(NoahClient nc)
		{
			lock (locker)
			{
				// Only the first caller's NoahClient builds the root, and the argument passed in
				// later calls is ignored.
				if (this.m_Root == null)
				{
					return (this.m_Root = new ClientRoot(nc));
				}

				return this.m_Root;
			}
		}

		#region ctor
		[MethodImpl(MethodImplOptions.NoInlining)]
		private NoahClientSingleton()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static NoahClientSingleton()
		{
			locker = new object();
		}
		#endregion
	}
}
