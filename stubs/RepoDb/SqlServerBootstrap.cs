// Stand-in for RepoDb.SqlServer's RepoDb.SqlServerBootstrap (RepoDb is not served here). The
// queries are handed to Dapper, which needs no set-up, so Initialize only records that it ran.
namespace RepoDb
{
    public static class SqlServerBootstrap
    {
        public static bool IsInitialized { get; private set; }

        public static void Initialize()
        {
            IsInitialized = true;
        }
    }
}
