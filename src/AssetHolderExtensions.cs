/*
 * Treats both a null reference and the shared AssetHolder.NULL as holding no asset.
 */
namespace President {
    static class AssetHolderExtensions {
        public static bool IsEmpty(this AssetHolder holder) {
            if (holder == null) {
                return true;
            }
            return holder == AssetHolder.NULL;
        }
    }
}
