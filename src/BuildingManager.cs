using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Marked serializable so Unity can show and save these fields in the inspector and in scene or
/// asset data.
/// </summary>
[System.Serializable]
public class building
{  //건물 정보
    public string name;// 건물 이름
    public int[] activeButton;//활성화 할 버튼
    public int prosessTime;       // 시간 더하는 갯수
    public int[] doneAtWatTime;//텍스트 바뀌는 시간

    /// <summary>
    /// Each entry pairs a material id with the count needed to build; an empty list means the
    /// building costs nothing.
    /// </summary>
    public List<Material> material = new List<Material>(); //  건물 짓는데 드는 비용
    public List<Material> Contain = new List<Material>();           //해당 건물이 얻는 재료

    public int Quatity;         // 건물이 지어진 갯수.
    public int maxQuatity;    // 최대 건물 갯수
    public int maxProduction;   // 최대 생산량
    public string tooltips;    // 툴팁
}


[Serializable]
public class mapType
{// 맵종류로 구분
    public string name;      //맵 이름
    public int[] itemId;       //  씬마다 다른 아이템 
    public int[] animId;        //  씬마다 다른 동물  
    public int consumTime;  // 버너 재료 분당 소모수 (level 에 따라 변경됨)
                            //재료 구하러 해당 씬으로 떠난 와투 확인
                            //(난이도 별 어느씬으로 가는 와투안에 들어있는지 체크)
    public bool[] WatIsOn;
    public bool[] BuildAbleBuilding;
}

[Serializable]
public class mapX
{
    public int[] y;
    /// <summary>
    /// Columns of the map grid; each mapY entry is one cell.
    /// </summary>
    public List<mapY> mapy = new List<mapY>();
}
[Serializable]
public class mapY
{
    public int burningTime;     // 버너의 버닝타임(일종의 체력)
    /// <summary>
    /// Fixed at 9 slots when the cell is created, but Unity serialization can resize the array from
    /// inspector or saved data, so index against its current Length.
    /// </summary>
    public bool[] isBtnOn = new bool[9];
    public List<building> BuildingOnMap = new List<building>();  // 맵에 배치된건물
}

[Serializable]
public class Material
{ // 재료 정보
    public int craftMaterial;  // 재료 id
    public int craftMCount;    // 재료 필요갯수
}

[Serializable]
public class EVENT
{
    public List<EventType> SearchEvent = new List<EventType>();
    public List<EventType> HuntEvent = new List<EventType>();
    public List<EventType> mapEvent = new List<EventType>();

}
[Serializable]
public class EventType
{
    /// <summary>
    /// Matched by name against a map kind, so spelling must agree with mapType.name.
    /// </summary>
    public string MapType;  //어떤맵에서 이벤트가 발생하는지
    public List<EventData> goodEvent = new List<EventData>();
    public List<EventData> badEvent = new List<EventData>();
}

[Serializable]
public class EventData
{
}
