/*
 * Holds the ad banner height shared across the template.
 */
namespace Renrebex.MiniGameTemplate 
{
    public class Constants
    {
        public const int AdBannerHeight = 160;
    }
}
