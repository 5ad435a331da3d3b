/*
 * Drives an emergency vehicle along a given list of grid cells. On arrival it spawns work effects,
 * and on MoveBack it drives the same path in reverse and removes itself. CurPos is the index of
 * the next cell in Path. Each Move's oncomplete calls this MoveNext override, which moves CurPos
 * up or down one step depending on Back. When CurPos reaches Path.Count, no move is started, so
 * the vehicle stays where it is until MoveBack is called. When CurPos reaches -1, the object is
 * destroyed. Life and the random walk of Chara are not used.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Models;
using President.Grid;

public class CharaEmergencyDrive : Chara {

    [SerializeField]
    GameObject WorkEffectPrefab;
    GameObject WorkEffectInstance;

    [SerializeField]
    GameObject BuildingEffectPrefab;
    GameObject BuildingEffectInstance;

    [SerializeField]
    GameObject WorkCharaPrefab;
    GameObject WorkCharaInstance;

    [SerializeField]
    GameObject EmergencyLight;

    List<Vector2> Path;
    Vector3 Target;
    Vector3 Offset;

    int CurPos;
    GridPoint CurGrid;
    bool Back;

    /// <summary>
    /// Places the vehicle on Path[0] and sets CurPos to 1, so the first hop goes to Path[1]. The
    /// path needs at least one entry.
    /// </summary>
    public void Initialize (List<Vector2> gridPath, Vector3 targetPos, Vector3 offset) {
        Path = gridPath;
        Target = targetPos;
        Offset = offset;

        CurGrid = new GridPoint((int)gridPath[0].x, (int)gridPath[0].y);
        gameObject.transform.position = CurGrid.GetPoint();

        CurPos = 1;
        MoveNext();
    }

    /// <summary>
    /// Turns the vehicle around: it sets Back and steps CurPos back from Path.Count, then clears
    /// the work effects and starts the return hops.
    /// </summary>
    public void MoveBack() {
        Back = true;
        CurPos--;

        if(WorkEffectInstance) {
            ParticleSystem p = WorkEffectInstance.GetComponentInChildren<ParticleSystem>();
            if(p) {
                // Setting the emission rate to zero stops new particles but lets the ones already
                // emitted play out.
                p.emissionRate = 0;
            }
        }

        if(WorkCharaInstance) {
            Destroy(WorkCharaInstance);
        }

        if(BuildingEffectInstance) {
            Destroy(BuildingEffectInstance);
        } else {
            // When there is no building effect instance, it stops the "rescue_fire" sound effect
            // instead.
            SoundManager.Instance.StopSE("rescue_fire");
        }

        MoveNext();

        if(EmergencyLight) {
            EmergencyLight.SetActive(false);
        }
    }

    public override void MoveNext() {
        // The end of the path was reached on the outward trip. The work effect, a work character
        // and a building effect are spawned as children of the vehicle.
        if(Path.Count == CurPos) {
            if(WorkEffectPrefab) {
                GameObject inst = Instantiate(WorkEffectPrefab) as GameObject;
                inst.transform.parent = this.transform;
                inst.transform.localPosition = new Vector3(0, 0, -1000f);
                inst.transform.LookTarget(Target + Offset + new Vector3(0, 0, -1000));
                WorkEffectInstance = inst;
            }

            if(WorkCharaPrefab) {
                // Places the work character 50 units from the vehicle, toward the target.
                Vector3 p = (Target - transform.position).normalized * 50;
                GameObject inst = Instantiate(WorkCharaPrefab) as GameObject;
                inst.transform.parent = this.transform;
                inst.transform.localPosition = p;
                
                inst.transform.Rotate(-30, 0, 0);
                inst.transform.Rotate(0, 45 + GetAngle(transform.position, Target), 0);
                WorkCharaInstance = inst;
            }

            if(BuildingEffectPrefab) {
                GameObject inst = Instantiate(BuildingEffectPrefab) as GameObject;
                inst.transform.parent = transform;
                inst.transform.position = Target + new Vector3(0, 0, -1000);
                BuildingEffectInstance = inst;
            }
            return;
        }
        if(CurPos == -1) {
            Destroy(gameObject);
            return;
        }
        

        Vector2 Goal = Path[CurPos];
        GridPoint next = new GridPoint((int)Goal.x, (int)Goal.y);
        
        Move(CurGrid, next);

        CurGrid = next;
        if(Back) {
            // On the way back the index counts down. For a 3-cell path it runs from 2 down to 0,
            // and the next call sees -1 and destroys the vehicle.
            CurPos--;
        }else {
            CurPos++;
        }
    }

    /// <summary>
    /// Gives a rough direction from the sign of the offsets, in this order: right and down gives
    /// 90, any other right gives 0, up gives 270, and the rest gives 180.
    /// </summary>
    float GetAngle(Vector3 pos, Vector3 target) {
        float angle = 0f;

        float xd = target.x - pos.x;
        float yd = target.y - pos.y;

        if(xd > 0 && yd < 0) {
            angle = 90;
        }else if(xd > 0){
            angle = 0;
        } else if(yd > 0) {
            angle = 270;
        } else {
            angle = 180;
        }

        return angle;
    }
}
