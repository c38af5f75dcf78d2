namespace Renrebex.Util
{
    public static class BuildConfig
    {
        #pragma warning disable 429
        public static bool IsDevel {
            #if OBVOLIA_DEVEL
            get { return true; }
            #else
            get { return false; }
            #endif
        }
        #pragma warning restore 429

        #pragma warning disable 429
        public static bool IsProd {
            #if OBVOLIA_PROD
            get { return true; }
            #else
            get { return false; }
            #endif
        }
        #pragma warning restore 429

        public static bool IsRelease {
            get { return !IsProdOrDevel; }
        }

        public static bool IsProdOrDevel {
            get { return IsDevel || IsProd; }
        }
    }
}
