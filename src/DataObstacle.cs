/*
 * Builds a sprite name for each of an obstacle's six sides. Init walks the six flags in bian. Each
 * flagged side gets a name numbered after the side, from the rotating set when zuDangIsRoution is
 * true and from the plain set otherwise. Each unflagged side is cleared.
 */
using UnityEngine;

/// <summary>
/// 阻挡类型枚举
/// </summary>
public enum OObstacleType{
	ONone= 0,
	OneWay, 	//单
	TwoWay,	//双
	OSingle, 	//单阻挡物
	OSameTwo  //两个并排一样的阻挡物
}
public class DataObstacle : BaseData{
	public OObstacleType mObstacleType;  //阻挡物类型
	public bool zuDangIsRoution;//为true时使用旋转阻挡图片
	public int mZudangIndex = 0;//道具索引

	/// <summary>
	/// The index of a slot here matches the index of its flag in bian.
	/// </summary>
	public string[] mSpriteName = new string[6];//数字是方向
	public  bool[] bian = new bool[6];
	/// <summary>
	/// 阻挡物图片资源名字
	/// </summary>
	public override void Init (){
		// Side i gets the suffix i+1, so side 3 with rotation gives "xuanzhuan_4". Both arrays
		// need at least six elements, or the loop throws.
		for(int i = 0; i < 6;i++){
			if(bian[i]){
				switch (i) {
					case 0:
						mSpriteName [i] = zuDangIsRoution ? "xuanzhuan_1" : "zhedang_1";
						break;
					case 1:
						mSpriteName [i] = zuDangIsRoution ? "xuanzhuan_2" : "zhedang_2";
						break;
					case 2:
						mSpriteName [i] = zuDangIsRoution ? "xuanzhuan_3" : "zhedang_3";
						break;
					case 3:
						mSpriteName [i] = zuDangIsRoution ? "xuanzhuan_4" : "zhedang_4";
						break;
					case 4:
						mSpriteName [i] = zuDangIsRoution ? "xuanzhuan_5" : "zhedang_5";
						break;
					case 5:
						mSpriteName [i] = zuDangIsRoution ? "xuanzhuan_6" : "zhedang_6";
						break;
				}
			}else{
				mSpriteName [i] = string.Empty;
			}
		}
	}
}
