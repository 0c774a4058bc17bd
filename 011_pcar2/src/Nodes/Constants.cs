/*
 * Size limits and a version number for the shared layout; the Nodes parsers use literal 64 rather
 * than these names.
 */
namespace pcar2.Nodes
{
    public static class Constants
    {
        public const int SHARED_MEMORY_VERSION = 9;
        public const int STRING_LENGTH_MAX = 64;
        public const int STORED_PARTICIPANTS_MAX = 64;
        public const int TYRE_COMPOUND_NAME_LENGTH_MAX = 40;
    }
}
