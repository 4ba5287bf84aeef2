/*
 * Works out the name of the sprite that shows a game item, from its type, its colour and, for some
 * types, a variant index. Callers set mObjectType, mCurColorType and mZhiBiIndex, then call Init,
 * which writes the result into mSpriteName. The name is only computed inside Init, so Init has to
 * run again after any of those fields changes. Init checks the type first and then the colour or
 * index, and any combination that matches no case leaves mSpriteName as it was before the call.
 */
using UnityEngine;

//道具类型枚举
public enum OObjectType{
	/// <summary>
	/// Zero is the default for an unset enum field, so a new DataObject has type None until it is
	/// assigned, and Init then gives it an empty sprite name.
	/// </summary>
	None = 0,
	OTypeYinBi,		//印记
	OTypeZhiBi,		//直尺
	OTypeLaoTou,	//老鼠
	OTypeShiKuai,	//长方形石块
	OTypeShiKuai2,	//圆形石块
	OTypeZhaDan, 	//炸弹
	OTypeLock,		//锁
	OTypeSuoTou,	//锁头
	OTypeWangGe,  	//网格
	OTypeYaoShi,	//钥匙
	OTypeZhuanQiang, 	//转枪
	OTypeMask,		//遮罩
	OTypeTimer, 		//计时器
	OTypeBingKuai,		//冰块
	OTypeWenHao,		//问号
	OTypeJiGuan,		//机关
}

//道具颜色枚举
public enum OColorType{
	/// <summary>
	/// Zero is the default, so an unassigned colour gives an empty sprite name for every type whose
	/// sprite depends on colour.
	/// </summary>
	None = 0,
	OColorBlue,
	OColorGreed,
	OColorRed,
	OColorYello
}

/// <summary>
/// Holds one item's type, colour and variant index together with the sprite name that Init derives
/// from them.
/// </summary>
public class DataObject : BaseData{
	public OObjectType mObjectType; 	//类型
	public OColorType mCurColorType;//颜色
	public string mSpriteName;
	/// <summary>
	/// Picks a variant. OTypeZhiBi uses the values 0–5 and 10–15, and OTypeBingKuai uses 0–3. The
	/// other types never read it.
	/// </summary>
	public int mZhiBiIndex = 0;

	/// <summary>
	/// 根据颜色取得对应道具图片 
	/// </summary>
	public override void Init (){
		// Types with no case here, such as OTypeLock and OTypeJiGuan, leave mSpriteName unchanged,
		// so it keeps whatever value it held before.
		switch (this.mObjectType) {
			case OObjectType.None:
				this.mSpriteName = string.Empty;
				break;
			case OObjectType.OTypeYinBi:
				// For this type the name is just the colour word, e.g. OColorRed gives "red".
				switch (this.mCurColorType) {
					case OColorType.None:
						this.mSpriteName = string.Empty;
						break;
					case OColorType.OColorBlue:
						this.mSpriteName = "blue";
						break;
					case OColorType.OColorGreed:
						this.mSpriteName = "green";
						break;
					case OColorType.OColorRed:
						this.mSpriteName = "red";
						break;
					case OColorType.OColorYello:
						this.mSpriteName = "yellow";
						break;
				}
				break;
			case OObjectType.OTypeZhiBi:
				// For a colour other than None, the index picks the name. Indices 0–5 give
				// "<colour>_zhibi_<index+1>". Indices 10–15 give "<colour>_zhibi2_N", where 13, 14
				// and 15 reuse the names of 10, 11 and 12.
				switch (this.mCurColorType) {
					case OColorType.None:
						this.mSpriteName = string.Empty;
						break;
					case OColorType.OColorBlue:
						// Example: blue with index 14 gives "blue_zhibi2_2", the same name as
						// index 11. Indices 6–9, negative values and values above 15 match no case
						// and leave mSpriteName unchanged.
						switch (mZhiBiIndex) {
							case 0:
							this.mSpriteName = "blue_zhibi_1";
								break;
							case 1:
								this.mSpriteName = "blue_zhibi_2";
								break;
							case 2:
								this.mSpriteName = "blue_zhibi_3";
								break;
							case 3:
								this.mSpriteName = "blue_zhibi_4";
								break;
							case 4:
								this.mSpriteName = "blue_zhibi_5";
								break;
							case 5:
								this.mSpriteName = "blue_zhibi_6";
								break;
							case 10:
								this.mSpriteName = "blue_zhibi2_1";
								break;
							case 11:
								this.mSpriteName = "blue_zhibi2_2";
								break;
							case 12:
								this.mSpriteName = "blue_zhibi2_3";
								break;
							case 13:
								this.mSpriteName = "blue_zhibi2_1";
								break;
							case 14:
								this.mSpriteName = "blue_zhibi2_2";
								break;
							case 15:
								this.mSpriteName = "blue_zhibi2_3";
								break;
						}
						break;
					case OColorType.OColorGreed:
						// Same index-to-name table as the blue case, with the prefix "green".
						switch (mZhiBiIndex) {
							case 0:
								this.mSpriteName = "green_zhibi_1";
								break;
							case 1:
								this.mSpriteName = "green_zhibi_2";
								break;
							case 2:
								this.mSpriteName = "green_zhibi_3";
								break;
							case 3:
								this.mSpriteName = "green_zhibi_4";
								break;
							case 4:
								this.mSpriteName = "green_zhibi_5";
								break;
							case 5:
								this.mSpriteName = "green_zhibi_6";
								break;
							case 10:
								this.mSpriteName = "green_zhibi2_1";
								break;
							case 11:
								this.mSpriteName = "green_zhibi2_2";
								break;
							case 12:
								this.mSpriteName = "green_zhibi2_3";
								break;
							case 13:
								this.mSpriteName = "green_zhibi2_1";
								break;
							case 14:
								this.mSpriteName = "green_zhibi2_2";
								break;
							case 15:
								this.mSpriteName = "green_zhibi2_3";
								break;
						}
						break;
					case OColorType.OColorRed:
						// Same index-to-name table as the blue case, with the prefix "red".
						switch (mZhiBiIndex) {
							case 0:
								this.mSpriteName = "red_zhibi_1";
								break;
							case 1:
								this.mSpriteName = "red_zhibi_2";
								break;
							case 2:
								this.mSpriteName = "red_zhibi_3";
								break;
							case 3:
								this.mSpriteName = "red_zhibi_4";
								break;
							case 4:
								this.mSpriteName = "red_zhibi_5";
								break;
							case 5:
								this.mSpriteName = "red_zhibi_6";
								break;
							case 10:
								this.mSpriteName = "red_zhibi2_1";
								break;
							case 11:
								this.mSpriteName = "red_zhibi2_2";
								break;
							case 12:
								this.mSpriteName = "red_zhibi2_3";
								break;
							case 13:
								this.mSpriteName = "red_zhibi2_1";
								break;
							case 14:
								this.mSpriteName = "red_zhibi2_2";
								break;
							case 15:
								this.mSpriteName = "red_zhibi2_3";
								break;
						}
						break;
					case OColorType.OColorYello:
						// Same index-to-name table as the blue case, with the prefix "yellow".
						switch (mZhiBiIndex) {
							case 0:
								this.mSpriteName = "yellow_zhibi_1";
								break;
							case 1:
								this.mSpriteName = "yellow_zhibi_2";
								break;
							case 2:
								this.mSpriteName = "yellow_zhibi_3";
								break;
							case 3:
								this.mSpriteName = "yellow_zhibi_4";
								break;
							case 4:
								this.mSpriteName = "yellow_zhibi_5";
								break;
							case 5:
								this.mSpriteName = "yellow_zhibi_6";
								break;
							case 10:
								this.mSpriteName = "yellow_zhibi2_1";
								break;
							case 11:
								this.mSpriteName = "yellow_zhibi2_2";
								break;
							case 12:
								this.mSpriteName = "yellow_zhibi2_3";
								break;
							case 13:
								this.mSpriteName = "yellow_zhibi2_1";
								break;
							case 14:
								this.mSpriteName = "yellow_zhibi2_2";
								break;
							case 15:
								this.mSpriteName = "yellow_zhibi2_3";
								break;
						}
						break;
				}
				break;
			case OObjectType.OTypeLaoTou:
				// The name is the colour word followed by "_tou", e.g. green gives "green_tou".
				switch (this.mCurColorType) {
					case OColorType.None:
						this.mSpriteName = string.Empty;
						break;
					case OColorType.OColorBlue:
						this.mSpriteName = "blue_tou";
						break;
					case OColorType.OColorGreed:
						this.mSpriteName = "green_tou";
						break;
					case OColorType.OColorRed:
						this.mSpriteName = "red_tou";
						break;
					case OColorType.OColorYello:
						this.mSpriteName = "yellow_tou";
						break;
				}
				break;
			case OObjectType.OTypeShiKuai:
				// Only three colours have a rock sprite here. OColorYello has no case, so it
				// leaves mSpriteName unchanged.
				switch (this.mCurColorType) {
					case OColorType.None:
						this.mSpriteName = string.Empty;
						break;
					case OColorType.OColorBlue:
						this.mSpriteName = "rock_black";
						break;
					case OColorType.OColorGreed:
						this.mSpriteName = "rock_black2";
						break;
					case OColorType.OColorRed:
						this.mSpriteName = "rock_hui";
						break;
				}
				break;
			case OObjectType.OTypeShiKuai2:
				// Same three-colour mapping as OTypeShiKuai, with "round_" in front of each name.
				// Yellow again leaves the name unchanged.
				switch (this.mCurColorType) {
					case OColorType.None:
						this.mSpriteName = string.Empty;
						break;
					case OColorType.OColorBlue:
						this.mSpriteName = "round_rock_black";
						break;
					case OColorType.OColorGreed:
						this.mSpriteName = "round_rock_black2";
						break;
					case OColorType.OColorRed:
						this.mSpriteName = "round_rock_hui";
						break;
				}
				break;
			case OObjectType.OTypeZhaDan:
				// The name is the colour word followed by "_zhadan".
				switch (this.mCurColorType) {
					case OColorType.None:
						this.mSpriteName = string.Empty;
						break;
					case OColorType.OColorBlue:
						this.mSpriteName = "blue_zhadan";
						break;
					case OColorType.OColorGreed:
						this.mSpriteName = "green_zhadan";
						break;
					case OColorType.OColorRed:
						this.mSpriteName = "red_zhadan";
						break;
					case OColorType.OColorYello:
						this.mSpriteName = "yellow_zhadan";
						break;
				}
				break;
			// These four types get a fixed name that does not depend on colour or index.
			case OObjectType.OTypeSuoTou:
				mSpriteName = "zuzai_lock";
				break;
			case OObjectType.OTypeWangGe:
				this.mSpriteName = "zuzai_wang";
				break;
			case OObjectType.OTypeYaoShi:
				this.mSpriteName = "zuzai_key";
				break;
			case OObjectType.OTypeZhuanQiang:
				this.mSpriteName = "zuzai_zhuan";
				break;
			// Also a fixed name, whatever the colour or index.
			case OObjectType.OTypeMask:
				this.mSpriteName = "prompt_mask";
				break;
			case OObjectType.OTypeTimer:
				// The name is the colour word followed by "_timer".
				switch (mCurColorType) {
					case OColorType.None:
						this.mSpriteName = string.Empty;
						break;
					case OColorType.OColorBlue:
						this.mSpriteName = "blue_timer";
						break;
					case OColorType.OColorGreed:
						this.mSpriteName = "green_timer";
						break;
					case OColorType.OColorRed:
						this.mSpriteName = "red_timer";
						break;
					case OColorType.OColorYello:
						this.mSpriteName = "yellow_timer";
						break;
				}
				break;
			case OObjectType.OTypeBingKuai:
				// For this type the index is checked before the colour. The name starts with
				// index+1, and some colours add a suffix. Example: index 2 with OColorRed gives
				// "3-1", while index 2 with blue gives plain "3". Indices outside 0–3 leave
				// mSpriteName unchanged.
				switch (mZhiBiIndex) {
					case 0:
						// At index 0, every colour except None shares the name "1".
						switch (this.mCurColorType) {
							case OColorType.None:
								this.mSpriteName = string.Empty;
								break;
							case OColorType.OColorBlue:
								this.mSpriteName = "1";
								break;
							case OColorType.OColorGreed:
								this.mSpriteName = "1";
								break;
							case OColorType.OColorRed:
								this.mSpriteName = "1";
								break;
							case OColorType.OColorYello:
								this.mSpriteName = "1";
								break;
						}
						break;
					case 1:
						// At index 1, blue gets "2" and the other three colours share "2-0".
						switch (this.mCurColorType) {
							case OColorType.None:
								this.mSpriteName = string.Empty;
								break;
							case OColorType.OColorBlue:
								this.mSpriteName = "2";
								break;
							case OColorType.OColorGreed:
								this.mSpriteName = "2-0";
								break;
							case OColorType.OColorRed:
								this.mSpriteName = "2-0";
								break;
							case OColorType.OColorYello:
								this.mSpriteName = "2-0";
								break;
						}
						break;
					case 2:
						// At index 2, blue gets "3", green gets "3-0", and red and yellow share
						// "3-1".
						switch (this.mCurColorType) {
							case OColorType.None:
								this.mSpriteName = string.Empty;
								break;
							case OColorType.OColorBlue:
								this.mSpriteName = "3";
								break;
							case OColorType.OColorGreed:
								this.mSpriteName = "3-0";
								break;
							case OColorType.OColorRed:
								this.mSpriteName = "3-1";
								break;
							case OColorType.OColorYello:
								this.mSpriteName = "3-1";
								break;
						}
						break;
					case 3:
						// At index 3, every colour except None shares "4".
						switch (this.mCurColorType) {
							case OColorType.None:
								this.mSpriteName = string.Empty;
								break;
							case OColorType.OColorBlue:
								this.mSpriteName = "4";
								break;
							case OColorType.OColorGreed:
								this.mSpriteName = "4";
								break;
							case OColorType.OColorRed:
								this.mSpriteName = "4";
								break;
							case OColorType.OColorYello:
								this.mSpriteName = "4";
								break;
						}
						break;
				}
				break;
			case OObjectType.OTypeWenHao:
				// The colour picks one of four numbered names. The numbers do not follow the enum
				// order: blue gives "xiangzi02" and green gives "xiangzi01".
				switch (mCurColorType) {
					case OColorType.None:
						this.mSpriteName = string.Empty;
						break;
					case OColorType.OColorBlue:
						this.mSpriteName = "xiangzi02";
						break;
					case OColorType.OColorGreed:
						this.mSpriteName = "xiangzi01";
						break;
					case OColorType.OColorRed:
						this.mSpriteName = "xiangzi03";
						break;
					case OColorType.OColorYello:
						this.mSpriteName = "xiangzi04";
						break;
				}
				break; 
		}
	}
}
