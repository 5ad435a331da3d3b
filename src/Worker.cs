using UnityEngine;
using President.Models;
using System;

/// <summary>
/// Plain state holder with no logic; other components fill and read these fields.
/// </summary>
public class Worker : MonoBehaviour 
{
    //프로그레스바
    public BuildingBar progress;
    //생산하고 있는 아이템 Id
    public int ProductID;
    //생산 시간
    public TimeSpan ProductTime;
    //시작시간
    public DateTime StartTime;
    //작업 시간
    public TimeSpan WorkTime;
    //작업했는지 여부
    public bool IsStart;
    //작업 완료 여부
    public bool IsCompleted;
    //작업하는 건물
    public GameObject Building;
    //생성하는 아이템
    public ItemModel Item;
}
