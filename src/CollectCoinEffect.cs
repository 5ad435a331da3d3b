/*
 * Spawns floating reward labels over the grid. Each Shot helper wraps a value in a PriceModel, and
 * a bound prefab is placed at the matching UI position, rises, shrinks to nothing and is
 * destroyed. Coin and battle-point shots can also play a sound.
 */
using UnityEngine;
using President.Models;
using President.ViewModels;
using President.Binders;

public class CollectCoinEffect : Singleton<CollectCoinEffect>
{
    [SerializeField]
    private GameObject m_coinTextPrefab;
	
	[SerializeField]
	private GameObject m_catchBonusPrefab;
	
	public void ShotCoin(Vector3 pos, int value, bool playSE = false)
	{
        Shot(pos, new PriceModel(value, 0, 0));
		if (playSE) {
			Singleton<SoundManager>.Instance.PlaySE("022_tap_coin_get");
		}
	}
	
	public void ShotDevelopPoint (Vector3 pos,int value)
	{
		var price = new PriceModel();
		price.developPoint = value;
        Shot(pos, price);
	}
	
	public void ShotBattlePoint (Vector3 pos, int value, bool playSE = false)
	{
		var price = new PriceModel();
		price.point = value;
        Shot(pos, price);
		if (playSE) {
			Singleton<SoundManager>.Instance.PlaySE("027_tap_bcoin_get");
		}
	}

    public void ShotItem(Vector3 p,ItemModel item)
    {
        var price = new PriceModel();
        price.items.Add(item);
        Shot(p, price);
    }

	public void ShotCatchBonus (Vector3 p)
	{
		// コインの音がならないように、直接渡す
		GameObject bonus = UnityUtils.Instantiate<GameObject>(m_catchBonusPrefab);
		Shot(p, bonus);
	}
    
    public void Shot(Vector3 pos, PriceModel price)
    {
        // The prefab's BindingContext takes a ShootingResourceViewModel, which presents the price.
        var context = UnityUtils.Instantiate<BindingContext>(m_coinTextPrefab);
        var obj = context.gameObject;
        context.SetViewModel(new ShootingResourceViewModel(price));
        Shot(pos, obj);
    }

    public void Shot(Vector3 pos, GameObject go)
    {
        // Grid world position goes to screen space through the grid camera, then back to world
        // space through the UI camera, so the label sits over the building on screen.
        var p = President.Grid.GridCamera.Instance.WorldToScreen(pos);
        var worldpos = DisplayManager.Instance.UICamera.ScreenToWorldPoint(p);
		worldpos.z = 0;
        go.transform.position = worldpos;
		
		// Parenting after setting the world position keeps that position; only the local z is then
		// replaced.
		go.transform.parent = this.transform;
		// カメラの距離だけ負荷が重くなるのでZ値を増やす
		go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -500.0f);
        this.Shot(go);
    }

    public void Shot(GameObject go)
    {
        // Rises 100 units over one second, then iTween calls OnCompleteAppear by name on this
        // object, so renaming that method breaks the chain.
        iTween.MoveTo(go, iTween.Hash(
            "y", go.transform.position.y + 100.0f,
            "time", 1.0f,
            "easetype", iTween.EaseType.easeOutCubic,
            "oncomplete", "OnCompleteAppear",
            "oncompletetarget", gameObject,
            "oncompleteparams", go
        ));
    }

    private void OnCompleteAppear(GameObject go)
    {
        // Shrinks x and y to zero in a quarter second before OnCompleteRemove destroys the object.
        iTween.ScaleTo(go, iTween.Hash(
            "scale", new Vector3(0.0f, 0.0f, 1.0f),
            "time", 0.25f,
            "easetype", iTween.EaseType.easeInQuad,
            "oncomplete", "OnCompleteRemove",
            "oncompletetarget", gameObject,
            "oncompleteparams", go
        ));
    }

    private void OnCompleteRemove(GameObject go)
    {
        GameObject.Destroy(go);
    }
}
