/*
 * Tutorial instructions that start asset downloads. When wait is set, they hold the tutorial
 * behind the connecting lock until the work finishes or timeOut elapses. Each Wait starts its work
 * first, so loading begins even when wait is false, and in that case the coroutine ends right
 * after. AssetDownloader.Instance serves as the coroutine host. A failure seen after the wait goes
 * to DetectError, which passes Error.Unknown to the current main state's ProcessError at the
 * front-most layer.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using President.App;
using President.Grid;
using President.Models;
using President.Models.Defs;

namespace President.Tutorial.Defs
{

    public class PreDownloadInstruction : TutorialInstruction
    {
        [SerializableField("wait", "ダウンロード完了を待つ")]
        protected bool m_wait;
        [SerializableField("timeOut", "タイムアウトまでの時間")]
        protected float m_timeOut;

        protected MonoBehaviour coroutineHost
        {
            get {return AssetDownloader.Instance;}
        }

        public override void Execute(TutorialController controller)
        {
        }

        protected void DetectError()
        {
            (Main.Instance.GetCurrentState() as President.App.MainStates.Base).ProcessError(Error.Unknown, null, Panel.Layer.FRONTMOST);
        }
    }

    /// <summary>
    /// pre download gacha
    /// </summary>
    [Describe("ダウンロード/ガチャ")]
    [SubClass(TutorialInstructionType.PREDOWNLOAD_GACHA)]
    public partial class PreDownloadGachaInstruction : PreDownloadInstruction
    {
        public override IEnumerator Wait()
        {
            var error = false;
            var finished = false;
            // The callback stores the error flag and marks completion. A timeout with no callback
            // leaves error false, so DetectError is not called.
            System.Action<bool> callback = x => {
                error = x;
                finished = true;
            };

            // start to download
            coroutineHost.StartCoroutine(Download(callback));

            if (m_wait){
                Fade.Instance.VisibleConnectingLock.Lock();
                // WaitUntilOrTimeout returns when finished becomes true or m_timeOut passes. The
                // connecting lock is held for exactly that span.
                yield return coroutineHost.WaitUntilOrTimeout(() => finished, m_timeOut);
                Fade.Instance.VisibleConnectingLock.Unlock();
                if (error){
                    DetectError();
                }
            }
        }
    }

    /// <summary>
    /// pre download building
    /// </summary>
    [Describe("ダウンロード/建物リソースのロード")]
    [SubClass(TutorialInstructionType.PREDOWNLOAD_BUILDING)]
    public class PreDownloadBuildingInstruction: PreDownloadInstruction
    {
        [SerializableField("buildingId")]
        private Def<BuildingDef>.Ref m_building;

        public override IEnumerator Wait()
        {
            var completed = false;
            var contexts = new List<AssetDownloadingContext>();
            // Each required asset pair produces two download requests, one for first and one for
            // second.
            foreach (var locs in m_building.Value.GetRequiredAssets(false, BuildingModel.isLower))
            {
                contexts.Add(AssetDownloader.Instance.RequestDownload(locs.first, _x => {}));
                contexts.Add(AssetDownloader.Instance.RequestDownload(locs.second, _x => {}));
            }

            if (m_wait){
                Fade.Instance.VisibleConnectingLock.Lock();

                yield return coroutineHost.WaitUntilOrTimeout(() => contexts.All(x => x.finished), m_timeOut);

                Fade.Instance.VisibleConnectingLock.Unlock();

                // Every request must have finished by the end of the wait. Any still pending
                // counts as an error.
                if (!contexts.All(x => x.finished)){
                    DetectError();
                }
            }
        }
    }

    /// <summary>
    /// pre download building icon
    /// </summary>
    [SubClass(TutorialInstructionType.PREDOWNLOAD_BUILDING_ICON)]
    [Describe("ダウンロード/建物アイコンのダウンロード")]
    public class PreDownloadBuildingIconInstruction: PreDownloadInstruction
    {
        [SerializableField("buildingId")]
        private Def<BuildingDef>.Ref m_building;

        public override IEnumerator Wait()
        {
            var completed = false;
            // The icon is released under "default" right after it loads, and completed is set in
            // the same callback.
            m_building.Value.icon.Load(x => { x.Release("default"); completed = true;});

            if (m_wait){
                Fade.Instance.VisibleConnectingLock.Lock();
                yield return coroutineHost.WaitUntilOrTimeout(() => completed, m_timeOut);
                Fade.Instance.VisibleConnectingLock.Unlock();
                // An icon still not loaded after the timeout is reported as an error.
                if (!completed){
                    DetectError();
                }
            }
        }
    }
}
