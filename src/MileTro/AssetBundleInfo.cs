/*
 * One entry of the resource index (AllRes/AllRes.json): the keys a resource depends on, which are
 * preloaded before it.
 */
namespace MileTro
{
    public class AssetBundleInfo
    {
        public string[] depends;
    }
}
