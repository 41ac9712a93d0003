using UnityEngine;

/// <summary>
/// Ordered from closed to widest open.
/// </summary>
public enum MouthEnum
{
    RestMouth,      //静息嘴
    SmallMouth,     //小嘴
    MediumMouth,    //中嘴
    LargeMouth      //大嘴
}
