/*
 * Declares a parameterless call that returns a RegionModel.
 */
using President.Networking;

namespace President.Models.Apis {

    [EntryPoint("/settings/region", "APIごとのリージョンを取得します", "near")]
    public class Region : Api<RegionModel> {
    }

}
