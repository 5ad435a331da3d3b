/*
 * Drives the buyout display on a building bar: a label that ripples, a money-icon loop and a
 * result icon with text. Awake stores the resting local positions of every label sprite and coin,
 * so each animation can put them back before it starts. PlayBuyout shows the buyout label and
 * starts the coin loop. PlayBuyoutStandBy first calls EndBuyout, then shows the standby label.
 * EndBuyout stops the coin loop and hides the buyout label. Buyout marks the bar complete and
 * replaces the progress bar with the icon and text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuyoutBar : BuildingBar {

    /// <summary>
    /// 買収アイコン
    /// </summary>
    public GameObject BuyoutIcon;

    public Button BuyoutButton;

    public TextMesh BuyoutText;

    [SerializeField]
    private GameObject buyoutLabelSpriteRoot;

    [SerializeField]
    private List<tk2dSprite> buyoutLabelSprites = new List<tk2dSprite>();
    /// <summary>
    /// Resting local positions, filled in Awake in the same order as buyoutLabelSprites, so
    /// PlayWave can pair them by index.
    /// </summary>
    private List<Vector3> buyoutLabelSpriteDefaultPoss = new List<Vector3>();

    /// <summary>
    /// Awake and the coin loop read indices 0 to 2, so all three entries must be assigned.
    /// </summary>
    [SerializeField]
    private GameObject[] moneys = new GameObject[3];
    private Vector3[] moneyDefaultPoss = new Vector3[3];

    [SerializeField]
    private GameObject moneyParticle;

    [SerializeField]
    private GameObject buyouStandBytLabelSpriteRoot;
    [SerializeField]
    private List<tk2dSprite> buyoutStandByLabelSprites = new List<tk2dSprite>();
    private List<Vector3> buyoutStandByLabelSpriteDefaultPoss = new List<Vector3>();

    private bool isEndMoneyIconAnime = false;

    private List<tk2dSprite> textSprites = new List<tk2dSprite>();

    /// <summary>
    /// Runs before any Play call, so the stored positions are the untouched layout positions and
    /// not ones shifted by a running tween.
    /// </summary>
    public void Awake() {
        CompleteIcon.SetActive(false);
        BuyoutIcon.SetActive(false);

        foreach (tk2dSprite buyoutLabelSprite in buyoutLabelSprites) {
            buyoutLabelSpriteDefaultPoss.Add(buyoutLabelSprite.transform.localPosition);
        }

        foreach (tk2dSprite buyoutStandByLabelSprite in buyoutStandByLabelSprites) {
            buyoutStandByLabelSpriteDefaultPoss.Add(buyoutStandByLabelSprite.transform.localPosition);
        }

        moneyDefaultPoss[0] = moneys[0].transform.localPosition;
        moneyDefaultPoss[1] = moneys[1].transform.localPosition;
        moneyDefaultPoss[2] = moneys[2].transform.localPosition;
    }

    /// <summary>
    /// Returns at once while the label is already shown, so repeated calls do not stack extra wave
    /// or coin coroutines.
    /// </summary>
    public void PlayBuyout(Color color) {
        if (buyoutLabelSpriteRoot.activeSelf) {
            return;
        }

        buyoutLabelSpriteRoot.SetActive(true);
        buyouStandBytLabelSpriteRoot.SetActive(false);

        StartCoroutine(PlayWave(buyoutLabelSprites, buyoutLabelSpriteDefaultPoss, color));
        // Started by name so that StopCoroutine("PlayMoneyIconAnime") in EndBuyout can stop it;
        // Unity's string overload of StopCoroutine only stops coroutines started by name.
        StartCoroutine("PlayMoneyIconAnime");
    }

    public void PlayBuyoutStandBy(Color color) {
        if (buyouStandBytLabelSpriteRoot.activeSelf) {
            return;
        }

        // Stops the coin loop and hides the buyout label before the standby label appears.
        EndBuyout();
        buyouStandBytLabelSpriteRoot.SetActive(true);

        StartCoroutine(PlayWave(buyoutStandByLabelSprites, buyoutStandByLabelSpriteDefaultPoss, color));
    }

    /// <summary>
    /// Loops until stopped. Each pass resets the coins, drops them one by one from 15 units above
    /// their resting spot over 0.5 s each, hides them, bursts 10 particles and pauses. One cycle
    /// takes about 2 s plus a frame.
    /// </summary>
    private IEnumerator PlayMoneyIconAnime() {
        while (true) {
            iTween.Stop(moneys[0]);
            iTween.Stop(moneys[1]);
            iTween.Stop(moneys[2]);

            moneys[0].SetActive(false);
            moneys[1].SetActive(false);
            moneys[2].SetActive(false);

            // Waits a frame so the deactivation and stopped tweens take effect before the coins
            // are moved and shown again.
            yield return new WaitForEndOfFrame();

            moneys[0].SetActive(true);
            moneys[0].transform.localPosition = moneyDefaultPoss[0] + Vector3.up * 15.0f;
            iTween.MoveTo(moneys[0], iTween.Hash("position", moneyDefaultPoss[0], "islocal", true, "time", 0.5f));

            yield return new WaitForSeconds(0.5f);

            moneys[1].SetActive(true);
            moneys[1].transform.localPosition = moneyDefaultPoss[1] + Vector3.up * 15.0f;
            iTween.MoveTo(moneys[1], iTween.Hash("position", moneyDefaultPoss[1], "islocal", true, "time", 0.5f));

            yield return new WaitForSeconds(0.5f);

            moneys[2].SetActive(true);
            moneys[2].transform.localPosition = moneyDefaultPoss[2] + Vector3.up * 15.0f;
            iTween.MoveTo(moneys[2], iTween.Hash("position", moneyDefaultPoss[2], "islocal", true, "time", 0.5f));

            yield return new WaitForSeconds(0.5f);

            moneys[0].SetActive(false);
            moneys[1].SetActive(false);
            moneys[2].SetActive(false);

            moneyParticle.GetComponent<ParticleSystem>().Emit(10);
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void EndBuyout() {
        iTween.Stop(moneys[0]);
        iTween.Stop(moneys[1]);
        iTween.Stop(moneys[2]);

        moneys[0].SetActive(false);
        moneys[1].SetActive(false);
        moneys[2].SetActive(false);

        StopCoroutine("PlayMoneyIconAnime");

        buyoutLabelSpriteRoot.SetActive(false);
    }

    /// <summary>
    /// Sets every sprite to the given color and removes any running iTween, then waits to the end
    /// of the frame so the removal is done. It then resets each sprite to its stored position and
    /// starts an endless 5-unit up-and-down bob, 0.2 s apart, so the letters move as a ripple. The
    /// two lists must be the same length and in the same order.
    /// </summary>
    private IEnumerator PlayWave(List<tk2dSprite> sprites, List<Vector3> defaultPoss, Color color) {
        foreach (tk2dSprite sprite in sprites) {
            sprite.color = color;
            iTween it = sprite.GetComponent<iTween>();
            if (it == null) {
            } else {
                Destroy(it);
            }
        }

        yield return new WaitForEndOfFrame();

        int count = 0;
        foreach (tk2dSprite sprite in sprites) {
            // Resets the position first because a removed ping-pong tween may have left the sprite
            // partway along its bob.
            sprite.transform.localPosition = defaultPoss[count];
            iTween.MoveTo(sprite.gameObject, iTween.Hash("y", sprite.transform.localPosition.y + 5f, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong));
            yield return new WaitForSeconds(0.2f);

            count += 1;
        }
    }

    public override void Complete() {
        base.Complete();
        BuyoutIcon.SetActive(false);
    }

    public override void Reset() {
        base.Reset();
        BuyoutIcon.SetActive(false);

        StartCoroutine(Setup_iTween());
    }

    /// <summary>
    /// Skips any sprite that already has an iTween, so calling Reset again does not start a second
    /// bob on the same sprite.
    /// </summary>
    IEnumerator Setup_iTween() {
        for(int i = 0; i < textSprites.Count; i++) {
            if(textSprites[i].GetComponent<iTween>() != null) {
                continue;
            }
            iTween.MoveTo(textSprites[i].gameObject, iTween.Hash("y", 2f, "time", 0.5f,
                "easetype", iTween.EaseType.easeInOutQuad, "looptype", iTween.LoopType.pingPong));
            yield return new WaitForSeconds(0.2f);
        }
    }

    public void SetTextColor(Color col) {
    }

    /// <summary>
    /// Setting IsComplete to true here lets a bought-out bar count as finished, while its icon
    /// differs from the normal completion icon.
    /// </summary>
    public void Buyout(bool isBuyout) {
        IsComplete = true;
        CompleteIcon.SetActive(false);
        SetBuyoutText(isBuyout);
        BuyoutIcon.SetActive(true);
        ProgressBar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Picks one of two fixed messages by the flag: true for a building that was bought out, false
    /// for a blocked buyout.
    /// </summary>
    public void SetBuyoutText(bool isBuyout) {
        if(isBuyout) {
            BuyoutText.SetText("買収されました…");
        } else {
            BuyoutText.SetText("買収を阻止しました！");
        }
    }
}
