/*
 * Moves a character around the grid one tile at a time. Each hop is an iTween move whose
 * oncomplete callback calls MoveNext again, so the walk runs on its own after Initialize. Every
 * hop uses up 1/Speed of Life. When Life reaches zero, or there is no neighbour left, the
 * character fades out and CompleteTransparent destroys it. GridPoint wraps one grid cell and
 * supplies the neighbours, the world position and the facing angle. Subclasses override these to
 * follow lanes or paths.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Models;
using President.Grid;

public class Chara : MonoBehaviour {
    public GameObject CharaObject;
    public Renderer CharaRenderer;
    public Shader TransparentShader;

    public GridPoint PrevPoint;
    public GridPoint CurrentPoint;

    private Material DefaultMaterial;

    public float Speed = 1f;
    /// <summary>
    /// Hop budget: with Speed 1 and Life 10, the fade-out starts on the tenth hop.
    /// </summary>
    public float Life = 10f;

    public virtual void Initialize(Building c, bool fade)
    {
        CurrentPoint = new GridPoint((int)c.model.pos.x, (int)c.model.pos.y);
        MoveNext();
        if(fade)
            FadeIn();
    }

    /// <summary>
    /// Called first by Initialize and then by each finished tween. It picks a random neighbour, but
    /// when that is the tile it just left and there is another choice, it takes the next entry in
    /// the list instead. For example, with 4 neighbours and r = 3 being the previous tile, it uses
    /// index 0. This avoids turning back at once, except at a dead end.
    /// </summary>
    public virtual void MoveNext() {
        List<GridPoint> gridList = CurrentPoint.GetNearGridPoint();
        if(gridList.Count == 0) {
            Life = 0;
            FadeOut();
            return;
        }
        int r = Random.Range(0, gridList.Count);
        GridPoint nextPoint = gridList[r];
        if (nextPoint.Equals(PrevPoint) && gridList.Count > 1) {
            nextPoint = gridList[(r + 1) % gridList.Count];
        }
        Move(CurrentPoint, nextPoint);
        PrevPoint = CurrentPoint;
        CurrentPoint = nextPoint;

        Life -= 1f/Speed;
        if (Life <= 0) {
            FadeOut();
        }

    }

    /// <summary>
    /// Tween time is the flat distance divided by Speed and 10, so 100 units at Speed 1 takes 10 s.
    /// The Vector2 cast leaves out z, and the "MoveNext" oncomplete keeps the walk going.
    /// </summary>
    protected void Move(GridPoint from ,GridPoint to) {
        Rotate(from.GetAngle(to));

        Vector3 fromPos = from.GetPoint();
        float distance = ((Vector2)(fromPos-to.GetPoint())).magnitude;
        transform.position = fromPos;
        iTween.MoveTo(gameObject, iTween.Hash("position", to.GetPoint(),
            "time", distance / Speed / 10, "oncomplete", "MoveNext",
            "oncompletetarget", this.gameObject,"easetype",iTween.EaseType.linear));
    }

    /// <summary>
    /// Resets the model, tilts it 30 degrees about x, then turns it about y by 45 plus the grid
    /// direction.
    /// </summary>
    protected void Rotate(float degree) {
        CharaObject.transform.localRotation = Quaternion.identity;
        CharaObject.transform.Rotate(-30, 0, 0);
        CharaObject.transform.Rotate(0, 45 + degree, 0);
    }

    /// <summary>
    /// Caches the shared material before reading .material, which gives the renderer its own copy.
    /// CompleteTransparent can then restore the original opaque material.
    /// </summary>
    protected void FadeIn() {
        if(DefaultMaterial == null) {
            DefaultMaterial = CharaRenderer.sharedMaterial;
        }
            
        CharaRenderer.material.color = new Color(1, 1, 1, 0);
        CharaRenderer.material.shader = TransparentShader;
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0, "to", 1, "time", 1, "delay", 0,
            "onupdate", "UpdateTransparent",
            "oncomplete", "CompleteTransparent"));
    }

    protected void FadeOut() {
        if(DefaultMaterial == null) {
            DefaultMaterial = CharaRenderer.sharedMaterial;
        }
        
        CharaRenderer.material.shader = TransparentShader;
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1, "to", 0, "time", 1, "delay", 0,
            "onupdate", "UpdateTransparent",
            "oncomplete", "CompleteTransparent"));
    }

    void UpdateTransparent(float value) {

        CharaRenderer.material.color = new Color(1, 1, 1, value);
    }

    /// <summary>
    /// Runs at the end of both fades. It restores the cached material, and destroys the object only
    /// once Life is used up, so a fade-in leaves it alive.
    /// </summary>
    void CompleteTransparent() {
        CharaRenderer.material = DefaultMaterial;
        if(Life <= 0) {
            Destroy(gameObject);
        }
    }
}

[System.Serializable]
public class GridPoint {
    public Grid g;

    public GridPoint(Grid g) {
        this.g = g;
    }

    public GridPoint(int x, int y) {
        // Looks the cell up through GridFacade; the Chara methods then use g without checking it
        // for null.
        g = GridFacade.Instance.GetGrid(x, y);
    }

    public virtual bool Equals(GridPoint gp) {
        if(gp == null) return false;
        return g.Equals(gp.g);
    }

    public virtual Vector3 GetPoint() {
        return g.Position + new Vector3(0, 0, -20.0f);
    }

    /// <summary>
    /// Checks the four side neighbours in the order +x, -x, +y, -y and leaves out cells the facade
    /// returns as null, so edge and corner cells have fewer entries.
    /// </summary>
    public virtual List<GridPoint> GetNearGridPoint() {
        List<GridPoint> list = new List<GridPoint>();
        Grid c = GridFacade.Instance.GetGrid(g.X + 1, g.Y);
        if(c != null) {
            list.Add(new GridPoint(c));
        }

        c = GridFacade.Instance.GetGrid(g.X - 1, g.Y);
        if(c != null) {
            list.Add(new GridPoint(c));
        }

        c = GridFacade.Instance.GetGrid(g.X, g.Y + 1);
        if(c != null) {
            list.Add(new GridPoint(c));
        }

        c = GridFacade.Instance.GetGrid(g.X, g.Y-1);
        if(c != null) {
            list.Add(new GridPoint(c));
        }
        return list;
    }

    /// <summary>
    /// Tested in this order: any step in +x gives 0, otherwise +y gives 90, -x gives 180, and every
    /// other case (including -y or the same cell) gives 270.
    /// </summary>
    public virtual float GetAngle(GridPoint to) {
        int x = to.g.X - g.X;
        int y = to.g.Y - g.Y;
        if(x > 0) {
            return 0;
        }
        if(y > 0) {
            return 90f;
        }
        if(x < 0) {
            return 180f;
        }
        return 270f;
    }
}
