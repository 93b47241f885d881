// Stands in for the Firebase SDK's app (Firebase.FirebaseApp): dependency checks complete at once as available.
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public sealed class FirebaseApp : IDisposable
    {
        private static FirebaseApp defaultInstance;

        /// <summary>
        /// Built bare on first read; the real SDK builds it from the project's Firebase config.
        /// </summary>
        public static FirebaseApp DefaultInstance
        {
            get
            {
                if (defaultInstance == null)
                {
                    defaultInstance = new FirebaseApp();
                }
                return defaultInstance;
            }
        }

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }

        public void Dispose()
        {
            if (defaultInstance == this)
            {
                defaultInstance = null;
            }
        }
    }
}
