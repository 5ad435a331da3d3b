using System;
using System.Collections;
using System.Linq;
using President.Models;
using President.Models.Apis;

namespace President.Tutorial.Defs
{
    public partial class PreDownloadGachaInstruction
    {
        /// <summary>
        /// Fetches the gacha list and downloads the assets of every building the gachas hold;
        /// callback gets true when the list or a download failed.
        /// </summary>
        IEnumerator Download(Action<bool> callback)
        {
            var received = false;
            Error error = null;
            GachaListModel list = null;
            new GachaList().Request((Error e, GachaListModel model) => {
                error = e;
                list = model;
                received = true;
            });
            while (!received)
            {
                yield return null;
            }
            if (error.hasError)
            {
                callback(true);
                yield break;
            }

            var locations = list.gachas
                .SelectMany(x => x.gachaItems)
                .Select(x => x.building)
                .Distinct()
                .SelectMany(x => x.GetRequiredAssets(false, BuildingModel.isLower))
                .SelectMany(x => new[] { x.first, x.second });
            AssetDownloader.Instance.RequestDownload(locations, succeeded => callback(!succeeded));
        }
    }
}
