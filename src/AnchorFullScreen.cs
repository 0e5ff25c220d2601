using UnityEngine;
using JsonFx.Json;
using ex2D;

public class AnchorFullScreen : MonoBehaviour {
    // Use this for initialization
    void Awake() {
        float curScreenWidthHeightRatio = (float)Screen.height / Screen.width;
        float orgScreenWidthHeightRatio = (float)GameConfig.nGameUIHeight / GameConfig.nGameUIWidth;
        // NGUI로 그린 UI와 Game에서 사용하는 배경그림의 위치가 맞지 않는 경우 거리에 따른 비율을 크게하여 배경을 확장함
        if (orgScreenWidthHeightRatio - 0.0001 > curScreenWidthHeightRatio && Mathf.Abs(orgScreenWidthHeightRatio - curScreenWidthHeightRatio) < 0.2) {
            // Only x is scaled, by org/cur, and the same factor is stored in
            // GameConfig.fScreenMultiplyRatio so other code can apply the identical stretch.
            transform.localScale = new Vector3(transform.localScale.x * orgScreenWidthHeightRatio / curScreenWidthHeightRatio, transform.localScale.y, 1);
            GameConfig.fScreenMultiplyRatio = orgScreenWidthHeightRatio / curScreenWidthHeightRatio;
        }
    }
    public void Adjust(){}
}
