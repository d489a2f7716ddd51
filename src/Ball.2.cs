using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Shared callback delegates with zero to five arguments.
/// </summary>
public delegate void CallBack();
public delegate void CallBack<T>(T arg1);
public delegate void CallBack<T, W>(T arg1, W arg2);
public delegate void CallBack<T, W, E>(T arg1, W arg2, E arg3);
public delegate void CallBack<T, W, E, R>(T arg1, W arg2, E arg3, R arg4);
public delegate void CallBack<T, W, E, R, Y>(T arg1, W arg2, E arg3, R arg4, Y arg5);
/// <summary>
/// Ball state
/// </summary>
public enum BallState
{
    idle, //初始状态
    Ready,//竖起的
    Battle,//沉到战斗元素层的
    Bore,//占格子或本身为位置无法选择
}
