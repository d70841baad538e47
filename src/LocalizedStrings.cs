/*
 * Wraps one static AppResources instance behind an instance property, so every LocalizedStrings
 * object hands out that same resource object.
 */
using TransparencyTile.Resources;

namespace TransparencyTile
{
    /// Provides access to string resources.
    public class LocalizedStrings
    {
        private static AppResources _localizedResources = new AppResources();

        public AppResources LocalizedResources { get { return _localizedResources; } }
    }
}
