// Stand-in for the Firebase SDK for Unity (Firebase): a plain version whose dependency check always answers Available.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public static class FirebaseApp
    {
        public static DependencyStatus CheckDependencies()
        {
            return DependencyStatus.Available;
        }

        /// <summary>
        /// Nothing is ever missing, so there is nothing to fix.
        /// </summary>
        public static Task FixDependenciesAsync()
        {
            return Task.CompletedTask;
        }
    }
}
