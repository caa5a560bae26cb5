using UnityEngine;

// マウスとタッチ操作のサポート
public interface ITouch
{
    // タッチ判定
    bool IsTouch(out Vector2 position);
}
